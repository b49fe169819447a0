/*
 * Runs Program.Run with quotation.xml and associations.xml from the working directory. It checks
 * the mapped line items, city and customer, and that AccountID 8 or 9 makes Run throw with one
 * fixed message.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using AIS2.Adapter.Data;
using Example;
using Xunit;

public class TransformationTests
{
	[Fact]
	public void MapsQuotationToSalesOrderWithLinkedCustomer()
	{
		AisDocument order = Program.Run("quotation.xml", "associations.xml");
		XElement[] items = order["SalesOrderLineItems"].Elements("SalesOrderLineItem").ToArray();
		Assert.Equal(2, items.Length);
		Assert.Equal("24.50", (string) items[1].Element("Price"));
		Assert.Equal("Berlin", order["S_City"].Value);
		Assert.Equal("501", order["CustomerID"].Value);
	}

	[Theory]
	[InlineData("9")]
	[InlineData("8")]
	public void AccountWithNoOrSeveralLinksStopsMapping(string accountId)
	{
		XElement quotation = XElement.Load("quotation.xml");
		quotation.SetElementValue("AccountID", accountId);
		// Run accepts only paths, so the edited quotation is saved to a temporary file.
		string path = Path.GetTempFileName();
		quotation.Save(path);
		// Assert.Throws passes only for exactly Exception, not for a subclass of it.
		Exception e = Assert.Throws<Exception>(() => Program.Run(path, "associations.xml"));
		Assert.Equal("MappingException: Account not linked", e.Message);
		File.Delete(path);
	}
}
