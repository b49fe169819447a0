// Stand-in for the integration host's adapter model: applications, entities, associations and their queries, held in memory.
using System;
using System.Collections.Generic;
using System.Linq;

using AIS2.Adapter.Data;
using AIS2.Adapter.Integration.Runtime;

namespace AIS2.Adapter.Integration.Runtime
{
	public class ComponentBase
	{
		public string Name { get; set; }
	}
}

namespace AIS2.Adapter.Integration
{
	public class ComponentAttribute : Attribute
	{
		public ComponentAttribute(string name)
		{
		}
	}

	public class ComponentList<T> : List<T> where T : ComponentBase
	{
		public T this[string name]
		{
			get
			{
				return Find(c => c.Name == name);
			}
		}
	}

	public class CollaborationBase
	{
		public ComponentList<AdapterBase> Applications = new ComponentList<AdapterBase>();

		public IIdentityProvider GetIdentityProvider(IdentityProviderName name)
		{
			return name;
		}
	}

	public class AdapterBase : ComponentBase
	{
		public ComponentList<EntityBase> Entities = new ComponentList<EntityBase>();
	}

	public class EntityBase : ComponentBase
	{
		public AdapterBase Parent;
		public ComponentList<AssociationBase> Associations = new ComponentList<AssociationBase>();
	}

	public class AssociationBase : ComponentBase, IIdentityProvider
	{
		public List<AisDocument> Rows;
		public ComponentList<QueryBase> Queries = new ComponentList<QueryBase>();

		public AisDocument GetDocument(Identity link)
		{
			return Rows[link.Value];
		}
	}

	public class QueryBase : ComponentBase
	{
		public AssociationBase Parent;

		public IteratorBase Execute(string method, object[] args)
		{
			Identity id = (Identity) args[0];
			return new IteratorBase(Enumerable.Range(0, Parent.Rows.Count)
				.Where(i => (int?) Parent.Rows[i].Element(id.Provider.Name) == id.Value)
				.Select(i => new Identity(Parent, i)));
		}
	}

	public class IteratorBase
	{
		private IEnumerator<Identity> rows;

		public IteratorBase(IEnumerable<Identity> rows)
		{
			this.rows = rows.GetEnumerator();
		}

		public Identity Identity
		{
			get
			{
				return rows.Current;
			}
		}

		public bool Read()
		{
			return rows.MoveNext();
		}
	}

	public interface IIdentityProvider
	{
		string Name { get; }
	}

	public class IdentityProviderName : IIdentityProvider
	{
		public string Name { get; }

		public IdentityProviderName(string application, string name)
		{
			Name = name;
		}
	}

	public class Identity
	{
		public IIdentityProvider Provider;
		public int Value;

		public Identity(IIdentityProvider provider, int value)
		{
			Provider = provider;
			Value = value;
		}
	}
}
