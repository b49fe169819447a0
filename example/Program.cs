/*
 * Builds an in-memory host model and runs the custom transformation on a quotation. The model has
 * one application, CRM, with an Accounts entity that carries an association whose rows come from
 * an XML file, and a Quotations entity. Main prints the resulting document and returns 0, or
 * writes the exception message to standard error and returns 1.
 */
using System;
using System.Linq;
using System.Xml.Linq;

using AIS2.Adapter.Data;
using AIS2.Adapter.Integration;
using AIS2.CustomTransformations;

namespace Example
{
	/// <summary>
	/// Plays the integration host: one application with the Accounts entity and its associations,
	/// and the Quotations entity the quotation comes from.
	/// </summary>
	public class Program
	{
		public static int Main(string[] args)
		{
			try
			{
				// Fewer than two arguments throw IndexOutOfRangeException, which the catch turns
				// into exit code 1 like any other failure.
				Console.WriteLine(Run(args[0], args[1]));
				return 0;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 1;
			}
		}

		public static AisDocument Run(string quotationPath, string associationsPath)
		{
			AssociationBase associations = new AssociationBase { Name = "AccountAssociations" };
			// Each child of the file's root becomes one row, kept in file order.
			associations.Rows = XElement.Load(associationsPath).Elements().Select(e => new AisDocument(e)).ToList();
			// Parent is set by hand because the query searches its parent's rows.
			associations.Queries.Add(new QueryBase { Name = "AccountAssociationQueries", Parent = associations });
			AdapterBase application = new AdapterBase { Name = "CRM" };
			application.Entities.Add(new EntityBase { Name = "Accounts", Parent = application, Associations = { associations } });
			EntityBase quotations = new EntityBase { Name = "Quotations", Parent = application };
			application.Entities.Add(quotations);
			CollaborationBase collaboration = new CollaborationBase { Applications = { application } };
			// Quotations is the source entity here, so it is held in a variable rather than looked
			// up by name.
			return new CustomTransformation(collaboration).Transform(quotations, new AisDocument(XElement.Load(quotationPath)));
		}
	}
}
