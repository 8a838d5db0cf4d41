/*
 * Tests how DataSetCodeGenerator names, adds, replaces, finds and removes components and services
 * on the designer host of an open form. Each test builds a Shop solution, opens Form1 in its
 * designer and asks for the generator of that active document, so the generator and the returned
 * host work on the same container. The Environment collection keeps these tests from running
 * alongside others that open documents in the shared environment.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using IBM.Data.Tools.CommandCache.nongui;
using VisualStudio.StandIn;
using Xunit;

namespace IBM.Data.Tools.Tests
{
	[Collection("Environment")]
	public class DesignerTests
	{
		/// <summary>
		/// A typed subclass, used to show that searches by DataSet also match derived types.
		/// </summary>
		private class OrdersDataSet : DataSet
		{
		}

		/// <summary>
		/// Opening the designer makes Form1 the active document that the generator factory reads,
		/// so the two calls must run in this order.
		/// </summary>
		private static DataSetCodeGenerator Open(Shop shop, out IDesignerHost host)
		{
			host = shop.Env.OpenDesigner(shop.Form, "Form1").Host;
			return DataSetCodeGenerator.CreateGeneratorForActiveDocument(shop.Env.Dte);
		}

		[Fact]
		public void ComponentsAreNamedAndNumbered()
		{
			using (Shop shop = new Shop())
			{
				IDesignerHost host;
				DataSetCodeGenerator generator = Open(shop, out host);
				// Given null, the generator falls back to the host's own container.
				Assert.Same(host.Container, generator.GetContainer(null));

				// Names are the prefix plus the lowest free number, starting at 1.
				Assert.Equal("ds1", generator.AddComponent(new DataSet(), "ds"));
				host.Container.Add(new DataSet(), "DS3");
				host.Container.Add(new DataTable(), "ds2");
				// The lowest free number among components of the same type, ignoring case.
				Assert.Equal(2, generator.GetNextComponentIndex(host, new DataSet(), "ds"));
				// Worked case: the DataSets ds1 and DS3 take 1 and 3, while the DataTable named
				// ds2 is not counted, so 2 is returned here too.
				Assert.Equal("ds2", generator.GetUniqueComponentName(new DataSet(), "ds"));
				// The count is per type and prefix: there is no DataTable with this prefix yet, so
				// table1.
				Assert.Equal("table1", generator.AddComponent(new DataTable(), "table"));

				// The first request gets the bare name; once it is taken, numbers follow, with
				// either flag value.
				Assert.Equal("orders", generator.AddComponentWithName(new DataSet(), "orders", true));
				Assert.Equal("orders1", generator.AddComponentWithName(new DataSet(), "orders", true));
				Assert.Equal("orders2", generator.AddComponentWithName(new DataSet(), "orders", false));
				Assert.NotNull(host.Container.Components["orders2"]);

				// The host names an unnamed component after its type.
				Component unnamed = new Component();
				// Added with no name, so the host names it.
				generator.AddComponent(unnamed);
				Assert.Equal("component1", unnamed.Site.Name);
				Assert.Equal("widget1", generator.AddComponent(new Component(), "widget"));
			}
		}

		[Fact]
		public void ComponentsAreReplacedFoundAndRemoved()
		{
			using (Shop shop = new Shop())
			{
				IDesignerHost host;
				DataSetCodeGenerator generator = Open(shop, out host);
				DataSet old = new DataSet("Old"), named = new DataSet("Named"), replacement = new DataSet("New");
				OrdersDataSet typed = new OrdersDataSet();
				// old and typed take the names that the later calls compete for.
				host.Container.Add(old, "customers");
				host.Container.Add(typed, "orders");

				// A same-type component holding the name (any case) gives way.
				Assert.True(generator.AddNamedComponent(named, "CUSTOMERS"));
				Assert.Same(named, host.Container.Components["customers"]);
				// The displaced component is no longer in the container.
				Assert.False(generator.ContainsComponent(typeof(DataSet), old));
				Assert.Null(generator.ReplaceComponent(replacement, "Customers"));
				Assert.Same(replacement, generator.ReplaceComponent(replacement, "CUSTOMERS"));
				// The overload taking a host looks in that host's container.
				Assert.True(generator.ContainsComponent(typeof(DataSet), replacement, host));
				Assert.False(generator.ContainsComponent(typeof(DataSet), named));
				// A component of another type holding the name keeps it; nothing is added.
				DataTable table = new DataTable();
				Assert.False(generator.AddNamedComponent(table, "orders"));
				// The rejected table is left unsited.
				Assert.Null(table.Site);

				// Searches the components of the type with a predicate; Named was replaced, so the
				// search for it gives null.
				Assert.Same(replacement, generator.FindComponent(typeof(DataSet), c => ((DataSet)c).DataSetName == "New"));
				Assert.Null(generator.FindComponent(typeof(DataSet), c => ((DataSet)c).DataSetName == "Named"));
				// The typed subclass matches DataSet too, and the results keep container order.
				Assert.Equal(new object[] { typed, replacement }, generator.GetComponentsOfType(typeof(DataSet)).ToArray());

				// Returns the component it removed.
				Assert.Same(typed, generator.RemoveComponent(typed));
				Assert.Equal(new object[] { replacement }, generator.GetComponentsOfType(typeof(DataSet)).ToArray());
			}
		}

		[Fact]
		public void ServicesOfTheHost()
		{
			using (Shop shop = new Shop())
			{
				IDesignerHost host;
				DataSetCodeGenerator generator = Open(shop, out host);
				// The class context is the designer's class, Form1.
				Assert.Equal("Form1", generator.ClassContextName);
				DataSet service = new DataSet();
				// Registers the object as a service on the host, so the host's own GetService
				// returns it until RemoveService takes it off.
				generator.AddService(typeof(DataSet), service);
				Assert.Same(service, host.GetService(typeof(DataSet)));
				generator.RemoveService(typeof(DataSet));
				Assert.Null(host.GetService(typeof(DataSet)));
			}
		}
	}
}
