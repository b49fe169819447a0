// Stand-in for the integration host's data types: documents as XML elements and the AisInt value.
using System.Xml.Linq;

namespace AIS2.Adapter.Data
{
	public class AisDocument : XElement
	{
		public AisDocument(XElement other) : base(other)
		{
		}

		public XElement this[string name]
		{
			get
			{
				return Element(name);
			}
		}
	}
}

namespace AIS2.Adapter.Data.Types
{
	public class AisInt
	{
		private int value;

		public AisInt(int value)
		{
			this.value = value;
		}

		public static implicit operator int(AisInt number)
		{
			return number.value;
		}

		public override string ToString()
		{
			return value.ToString();
		}
	}
}
