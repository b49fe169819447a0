// Stand-in for the integration host's mapping engine: copies each source path to its paired target path and runs code blocks.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using AIS2.Adapter.Data;
using AIS2.Adapter.Data.Types;
using AIS2.Adapter.Integration;

namespace AIS2.Transformation
{
	public class CodeBlockAttribute : Attribute
	{
		public string Id;

		public CodeBlockAttribute(string id)
		{
			Id = id;
		}
	}

	public abstract class PropertyTransformation
	{
		public Transformation Context;
		public CollaborationBase Collaboration;

		protected internal abstract object TransformProperty(object[] sources);
	}

	public abstract class Transformation
	{
		public CollaborationBase Collaboration;
		public EntityBase SourceEntity;

		public Transformation(CollaborationBase parent)
		{
			Collaboration = parent;
		}

		protected abstract Stream SerializedModel { get; }
		protected abstract Assembly ExecutingAssembly { get; }
		protected abstract string[] GetAffectedSourceProperties();
		protected abstract string[] GetAffectedTargetProperties();

		public AisDocument Transform(EntityBase sourceEntity, AisDocument source)
		{
			SourceEntity = sourceEntity;
			XElement model = XElement.Load(SerializedModel);
			string[] sources = GetAffectedSourceProperties();
			string[] targets = GetAffectedTargetProperties();
			AisDocument target = new AisDocument(new XElement(targets[0].Split('/')[1]));
			for (int i = 0; i < sources.Length; i++)
			{
				XElement codeBlock = model.Elements().FirstOrDefault(b => (string) b.Attribute("Target") == targets[i]);
				PropertyTransformation block = null;
				if (codeBlock != null)
				{
					Type type = ExecutingAssembly.GetTypes().First(t => t.GetCustomAttribute<CodeBlockAttribute>()?.Id == (string) codeBlock.Attribute("Id"));
					block = (PropertyTransformation) Activator.CreateInstance(type);
					block.Context = this;
					block.Collaboration = Collaboration;
				}
				Map(source, target, sources[i].Split('/'), targets[i].Split('/'), 2, block);
			}
			return target;
		}

		private void Map(XElement from, XElement to, string[] source, string[] target, int level, PropertyTransformation block)
		{
			if (level == source.Length)
			{
				if (!from.HasElements)
				{
					to.Value = block == null ? from.Value : block.TransformProperty(new object[] { new AisInt(int.Parse(from.Value)) }).ToString();
				}
				return;
			}
			List<XElement> items = from.Elements(source[level]).ToList();
			for (int i = 0; i < items.Count; i++)
			{
				XElement item = to.Elements(target[level]).ElementAtOrDefault(i);
				if (item == null)
				{
					item = new XElement(target[level]);
					to.Add(item);
				}
				Map(items[i], item, source, target, level + 1, block);
			}
		}
	}
}
