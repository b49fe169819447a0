/*
 * Maps a quotation document onto a sales order. CustomTransformation loads its serialized model
 * from an embedded resource of this assembly and lists two arrays of paths, source and target,
 * whose entries line up by index. CustomerIDTransformation_1676 turns a quotation's account ID
 * into a customer ID. It queries the account associations of the source application and reads the
 * identity value of the one linked document. No link, or more than one, raises an exception.
 */
using System;
using System.IO;
using System.Reflection;

using AIS2.Adapter.Integration;
using AIS2.Transformation;

namespace AIS2.CustomTransformations
{
	[Component("CustomTransformation")]
	public class CustomTransformation : Transformation.Transformation
	{
		#region Constructor
		public CustomTransformation(CollaborationBase parent) : base(parent)
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Reads the model from a manifest resource of the assembly that ExecutingAssembly returns;
		/// if no resource has that name, the stream is null.
		/// </summary>
		protected override Stream SerializedModel
		{
			get
			{
				return ExecutingAssembly.GetManifestResourceStream("efbe6e33-9f20-47dd-a545-ba0b346f76ab.xml");
			}
		}
		
		protected override System.Reflection.Assembly ExecutingAssembly
		{
			get
			{
				return Assembly.GetExecutingAssembly();
			}
		}

		/// <summary>
		/// Entries line up by index with GetAffectedTargetProperties: index 4 AccountID sits
		/// opposite CustomerID, and index 0 ReferencePrice opposite Price.
		/// </summary>
		protected override string[] GetAffectedSourceProperties()
		{
			string[] values = new string[11];
			values[0] = @"/QuotationDocument/QuotationLineItems/QuotationLineItemDocument/ReferencePrice";
			values[1] = @"/QuotationDocument/QuotationLineItems/QuotationLineItemDocument/ProductID";
			values[2] = @"/QuotationDocument/S_Street";
			values[3] = @"/QuotationDocument/S_PostalCode";
			values[4] = @"/QuotationDocument/AccountID";
			values[5] = @"/QuotationDocument/S_City";
			values[6] = @"/QuotationDocument/DateOfEntry";
			values[7] = @"/QuotationDocument/QuotationLineItems";
			values[8] = @"/QuotationDocument/S_Number";
			values[9] = @"/QuotationDocument/S_Country";
			values[10] = @"/QuotationDocument/QuotationLineItems/QuotationLineItemDocument/NumberOfUnits";
			return values;
		}

		protected override string[] GetAffectedTargetProperties()
		{
			string[] values = new string[11];
			values[0] = @"/SalesOrder/SalesOrderLineItems/SalesOrderLineItem/Price";
			values[1] = @"/SalesOrder/SalesOrderLineItems/SalesOrderLineItem/ProductID";
			values[2] = @"/SalesOrder/S_Street";
			values[3] = @"/SalesOrder/S_PostalCode";
			values[4] = @"/SalesOrder/CustomerID";
			values[5] = @"/SalesOrder/S_City";
			values[6] = @"/SalesOrder/DateOfEntry";
			values[7] = @"/SalesOrder/SalesOrderLineItems";
			values[8] = @"/SalesOrder/S_Number";
			values[9] = @"/SalesOrder/S_Country";
			values[10] = @"/SalesOrder/SalesOrderLineItems/SalesOrderLineItem/NumberOfUnits";
			return values;
		}
		#endregion
	}

	public abstract class Base_e0a45b29_fd5c_497c_b011_5e7c084a2b72 : PropertyTransformation
	{
		/// <summary>
		/// Subclasses supply the typed conversion; TransformProperty casts the first source to
		/// AisInt, forwards it and ignores any further sources.
		/// </summary>
		public abstract AIS2.Adapter.Data.Types.AisInt TransformPropertyInternal(AIS2.Adapter.Data.Types.AisInt accountid);

		protected override object TransformProperty(object[] sources)
		{
			return TransformPropertyInternal((AIS2.Adapter.Data.Types.AisInt) sources[0]);
		}
	}
	
	[CodeBlock("e0a45b29-fd5c-497c-b011-5e7c084a2b72")]
	public class CustomerIDTransformation_1676 : PropertyTransformation
	{
		/// <summary>
		/// Only sources[0] is read; a first source that isn't an AisInt makes the cast throw
		/// InvalidCastException.
		/// </summary>
		protected override object TransformProperty(object[] sources)
		{
			return this.TransformPropertyInternal((AIS2.Adapter.Data.Types.AisInt) sources[0]);
		}

		private AIS2.Adapter.Data.Types.AisInt TransformPropertyInternal(AIS2.Adapter.Data.Types.AisInt accountid)
		{
			object retVal = null;
			// The application name comes from the parent component of the source entity, so the
			// lookups below run against that application.
			String appName = ((AIS2.Adapter.Integration.Runtime.ComponentBase) base.Context.SourceEntity.Parent).Name;
			String entName = @"Accounts";
			String assocName = @"AccountAssociations";
			String queryName = @"AccountAssociationQueries";
			String methodName = @"ListReferencedFromAccount";
			String valueName = @"IdentityValue";
			String idpName = @"AccountID";
			AIS2.Adapter.Integration.AdapterBase app = base.Collaboration.Applications[appName];
			// Each lookup step throws with the missing name, so a misconfigured collaboration
			// fails before any query runs.
			if (app == null) throw new Exception("Application " + appName + " not found");
			AIS2.Adapter.Integration.EntityBase ent = app.Entities[entName];
			if (ent == null) throw new Exception("Entity " + entName + " not found");
			AIS2.Adapter.Integration.AssociationBase assoc = ent.Associations[assocName];
			if (assoc == null) throw new Exception("Association " + assocName + " not found");
			AIS2.Adapter.Integration.QueryBase query = assoc.Queries[queryName];
			if (query == null) throw new Exception("Query " + queryName + " not found");
			AIS2.Adapter.Integration.IdentityProviderName idpn = new AIS2.Adapter.Integration.IdentityProviderName(appName, idpName);
			if (idpn == null) throw new Exception("Identity Provider " + idpName + " not found");
			AIS2.Adapter.Integration.IIdentityProvider idp = base.Collaboration.GetIdentityProvider(idpn);
			// Wraps the account ID as an identity of the AccountID provider, which is the form the
			// association query takes as its argument.
			AIS2.Adapter.Integration.Identity id = new AIS2.Adapter.Integration.Identity(idp, System.Convert.ToInt32(accountid));
			// Runs the ListReferencedFromAccount method with that identity and walks the returned
			// iterator.
			AIS2.Adapter.Integration.IteratorBase reader = query.Execute(methodName, new object[]{id});
			if (reader != null)
			{
				if (reader.Read())
				{
					AIS2.Adapter.Integration.Identity link = reader.Identity;
					if (null != link)
					{
						AIS2.Adapter.Data.AisDocument doc = assoc.GetDocument(link);
						retVal = doc[valueName].Value;
						// A second row means the account is linked more than once; clearing retVal
						// makes that case throw below, the same as having no link.
						if (reader.Read())
						{
							retVal = null;
						}
					}
				}
			}
			// retVal is still null here if the reader is null, returns no row or a row without
			// identity, holds a null value, or has several rows.
			if (retVal == null)
			{
				throw new Exception("MappingException: Account not linked");
			}
			// The identity value is converted to an int, so a stored value of 42 yields AisInt 42.
			return new AIS2.Adapter.Data.Types.AisInt(System.Convert.ToInt32(retVal));
		}
	}
}
