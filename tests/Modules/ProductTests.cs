/*
 * Runs the product, attribute-form, temporary-table, industry-tree and cascade-picker helpers
 * against a ModuleSite that xUnit builds anew for each fact and Dispose tears down. Most facts
 * first call Grow to lay out a three-node tree, then read it back through the helpers the site
 * hands out. The attribute facts take one XML template through form building, value collection and
 * storage. The picker facts render a real page, pass its HTML to node with jsdom, let the page's
 * own scripts react to simulated picks, and compare the form fields that would be posted.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using VelleRix.CD;
using VelleRix.CD.Module.Product;
using Xunit;

namespace VelleRix.Tests.Modules
{
	/// <summary>The jobs of the product helpers, as the site gets them from its HelperFactory.</summary>
	public class ProductTests : IDisposable
	{
		/// <summary>
		/// Two items: a drop-down whose selected Value is Green and which carries an extra data-x
		/// attribute, and a text box limited to 5 characters that holds 10. Each Additional text
		/// appears in the third cell of its row. The default namespace is stripped again before the
		/// output checks.
		/// </summary>
		const string Template = "<Document xmlns=\"urn:product\"><Items>"
			+ "<Item><Label>Color</Label><Control Type=\"DropDownList\" data-x=\"1\" /><Content><ListItem>Red</ListItem><ListItem>Green</ListItem><Value>Green</Value></Content><Additional>one</Additional></Item>"
			+ "<Item><Label>Weight</Label><Control Type=\"TextBox\" MaxLength=\"5\" /><Content><Value>10</Value></Content><Additional>kg</Additional></Item>"
			+ "</Items></Document>";

		readonly ModuleSite site = new ModuleSite ();
		Industry tea, green, black;

		public void Dispose ()
		{
			site.Dispose ();
		}

		IndustryHelper Tree { get { return site.Get<IndustryHelper> (); } }

		/// <summary>Tea (001) with the leaves Green (001-001) and Black (001-002, deleted state).</summary>
		void Grow ()
		{
			// Roots hang under EmptyGUID, and children are numbered under their parent in the
			// order they are added. So Green gets 001-001 and Black 001-002, whatever their Index.
			// Black's EnumState 01 keeps it out of GetIndustrys below.
			tea = Tree.AddIndustry (new Industry { Title = "Tea", IfLeaf = "0", EnumState = "00" }, VelleRix.Helper.EmptyGUID);
			green = Tree.AddIndustry (new Industry { Title = "Green", IfLeaf = "1", EnumState = "00", Index = 2 }, tea.ID);
			black = Tree.AddIndustry (new Industry { Title = "Black", IfLeaf = "1", EnumState = "01", Index = 1 }, tea.ID);
		}

		[Fact]
		public void ProductDataOfAnArticle ()
		{
			ProductHelper products = site.Get<ProductHelper> ();
			// An article without product data prices as an empty string; it does not throw.
			Assert.Equal ("", products.GetProductPrice ("a1"));
			products.EditOrInsertProduct (new ProductInfo { Price = 12.5m, MinAmount = 3, Unit = "kg", Remark = "first" }, "a1");
			ProductInfo p = products.GetProductByArticleID ("a1");
			Assert.Equal ("12.5", products.GetProductPrice ("a1"));
			// The second call updates the same row: the ID stays and Price, MinAmount and Unit
			// change, but Remark keeps "first". Price 9 formatted with "0.#" gives "9", hence
			// "9/5/g/first/a1".
			products.EditOrInsertProduct (new ProductInfo { Price = 9m, MinAmount = 5, Unit = "g", Remark = "second" }, "a1");
			ProductInfo q = products.GetProductByArticleID ("a1");
			Assert.Equal (p.ID, q.ID);
			Assert.Equal ("9/5/g/first/a1", q.Price.ToString ("0.#") + "/" + q.MinAmount + "/" + q.Unit + "/" + q.Remark + "/" + q.ArticleID);
			Assert.Null (products.GetProductByArticleID ("a2"));
		}

		[Fact]
		public void AttributeFormFromXmlAndBack ()
		{
			ProductAttributeHelper form = site.Get<ProductAttributeHelper> ();
			Assert.True (form.ValidateXmlData (Template, false));
			// A whitespace-only string fails by throwing, not by returning false, and an empty
			// DataXml is refused on assignment.
			Assert.ThrowsAny<Exception> (() => form.ValidateXmlData (" ", false));
			Assert.ThrowsAny<Exception> (() => form.DataXml = "");

			// In Modify mode InitControl puts a Table with id personalForm first in the panel,
			// with one row per Item: the Label in cell 0 and the Additional text in cell 2. Ctrls
			// is keyed by Label, each control's type comes from Type, and other attributes such as
			// MaxLength and data-x are carried over.
			form.AppMode = ProductAttributeHelper.ProductAttrMode.Modify;
			form.DataXml = Template;
			Control panel = new Panel ();
			form.InitControl (ref panel);
			Table table = (Table)panel.Controls [0];
			Assert.Equal ("personalForm", table.Attributes ["id"]);
			Assert.Equal ("Color/one", table.Rows [0].Cells [0].Text + "/" + table.Rows [0].Cells [2].Text);
			DropDownList color = (DropDownList)form.Ctrls ["Color"];
			TextBox weight = (TextBox)form.Ctrls ["Weight"];
			Assert.Equal ("Green/10/5/1", color.SelectedValue + "/" + weight.Text + "/" + weight.MaxLength + "/" + color.Attributes ["data-x"]);

			color.SelectedValue = "Red";
			weight.Text = "12";
			// GetControlsValue reads the edited controls, here through a helper fetched again from
			// the site. It writes each current value as a Value element placed first in Content,
			// ahead of the list items, so Red replaces Green and 12 replaces 10.
			string xml = site.Get<ProductAttributeHelper> ().GetControlsValue (Template);
			xml = xml.Replace (" xmlns=\"urn:product\"", "");
			Assert.Contains ("<Content><Value>Red</Value><ListItem>Red</ListItem><ListItem>Green</ListItem></Content>", xml);
			Assert.Contains ("<Content><Value>12</Value></Content>", xml);

			// Rebuilding in Browse mode gives the same controls, disabled.
			form.AppMode = ProductAttributeHelper.ProductAttrMode.Browse;
			form.InitControl (ref panel);
			Assert.False (((WebControl)form.Ctrls ["Weight"]).Enabled);
		}

		[Fact]
		public void AttributeTemplateAndData ()
		{
			Grow ();
			// The leaf's Description holds the attribute template. GetXmlTemplate follows the
			// article's IndustryID to it and gives "" for an unknown article.
			green.Description = Template;
			Tree.UpdateIndustry (green);
			// A fixed past time, so the later check can see SaveProductAttr move Updated forward.
			DateTime old = new DateTime (2020, 1, 1);
			site.Assistant.Insert (new Article { ID = "a1", IndustryID = green.ID, Updated = old });
			ProductAttributeHelper attrs = site.Get<ProductAttributeHelper> ();
			Assert.Equal (Template, attrs.GetXmlTemplate ("a1"));
			Assert.Equal ("", attrs.GetXmlTemplate ("none"));
			Assert.Equal ("", attrs.GetProductAttr ("a1"));
			// Saving twice keeps one ProductInfo row for the article, and the last XML wins.
			// Saving for an article that does not exist throws.
			attrs.SaveProductAttr ("<x/>", "a1");
			attrs.SaveProductAttr ("<y/>", "a1");
			Assert.Equal ("<y/>", attrs.GetProductAttr ("a1"));
			Assert.Equal (1, site.Assistant.Count<ProductInfo> (null));
			Assert.True (site.Get<ArticleHelper> ().GetArticle ("a1").Updated > old);
			Assert.ThrowsAny<Exception> (() => attrs.SaveProductAttr ("<x/>", "none"));
		}

		[Fact]
		public void BottomNodeAndAttributeTable ()
		{
			Grow ();
			TemporaryTableHelper t = site.Get<TemporaryTableHelper> ();
			// Only a leaf counts as a bottom node: Tea (IfLeaf 0) fails and Green passes.
			Assert.False (t.ExistBottomIndustryID (tea.ID));
			Assert.True (t.ExistBottomIndustryID (green.ID));
			ProductAttribute a = new ProductAttribute ();
			// Every string property gets "" before the insert, so none is stored as null; only the
			// four set afterwards carry data.
			foreach (PropertyInfo p in typeof (ProductAttribute).GetProperties ())
				if (p.PropertyType == typeof (string))
					p.SetValue (a, "", null);
			a.ID = "pa1";
			a.Alias = "Color";
			a.Title = "Name";
			a.IndustryID = "i9";
			site.Assistant.Insert (a);
			// For industry i9 the columns come out as ID, Color (the alias), i9 and Name, in that
			// order. An industry with no attribute rows yields a table with no columns.
			DataTable dt = t.CreateDT ("i9");
			Assert.Equal ("ID,Color,i9,Name", ColumnNames (dt));
			Assert.Empty (t.CreateDT ("none").Columns);
		}

		static string ColumnNames (DataTable dt)
		{
			// Names are kept in table order, so the assertion checks order as well as names.
			List<string> names = new List<string> ();
			foreach (DataColumn c in dt.Columns)
				names.Add (c.ColumnName);
			return string.Join (",", names.ToArray ());
		}

		[Fact]
		public void IndustryTreeReads ()
		{
			// With no rows the level map is null, not empty.
			Assert.Null (Tree.GetLevelsAndLeafs ());
			Grow ();
			Dictionary<string, string> levels = Tree.GetLevelsAndLeafs ();
			// Level 1 maps to "0" and level 2 to "1", matching the IfLeaf of the nodes at each
			// level.
			Assert.Equal ("1=0,2=1", string.Join (",", new List<KeyValuePair<string, string>> (levels).ConvertAll (l => l.Key + "=" + l.Value).ToArray ()));
			Assert.Equal (new[] { "1", "2" }, Tree.GetNodeLevels ().ToArray ());
			// Black, in state 01, is left out with or without the second argument. The counts
			// further down include it: 2 children, 2 names on level 2 and 3 in all.
			Assert.Equal (new[] { "Green" }, Tree.GetIndustrys (tea.ID).ConvertAll (i => i.Title).ToArray ());
			Assert.Equal (new[] { "Green" }, Tree.GetIndustrys (tea.ID, false).ConvertAll (i => i.Title).ToArray ());
			Assert.Equal (new[] { "Tea" }, Tree.GetCompanyIndustryRoot ().ConvertAll (i => i.Title).ToArray ());
			Assert.Equal (2, Tree.GetAllChildIndustrys ().Count);
			Assert.Equal (2, Tree.GetIndustryName ("2").Count);
			Assert.Null (Tree.GetIndustryName ("3"));
			Assert.True (Tree.IsIndustry (tea.ID));
			Assert.Equal (3, Tree.GetIndustry ().Count);
			Assert.Equal (3, Tree.GetAllIndustrys ().Length);
			// Black comes first, in line with its Index 1 against Green's 2.
			Assert.Equal ("Black", Tree.GetAllIndustry () [0].Title);
			Assert.Equal ("Green", Tree.GetIndustry (green.ID).Title);
			// The request keeps what it read: a row gone since still comes back within the request.
			Assert.Equal ("Green", Tree.GetIndustry (green.ID, null).Title);
			site.Assistant.Delete (new Industry { ID = green.ID });
			Assert.Equal ("Green", Tree.GetIndustry (green.ID, null).Title);
			// Without the second argument the read goes to the store and finds the row gone.
			Assert.Null (Tree.GetIndustry (green.ID));
		}

		[Fact]
		public void IndustryLookupsAndMaintenance ()
		{
			Grow ();
			// A number is three digits per level joined by hyphens, and NodeLevel counts those
			// parts.
			Assert.Equal ("001/001-001/001-002/2", tea.NO + "/" + green.NO + "/" + black.NO + "/" + black.NodeLevel);
			Assert.Equal ("Green", Tree.GetName (green.ID));
			Assert.Equal ("", Tree.GetName ("none"));
			// Each name is followed by a space and the 、 separator, the last one included.
			Assert.Equal ("Tea 、Green 、", Tree.GetIndustryName (new List<string> { tea.ID, green.ID }));
			Assert.Equal ("001-001", Tree.GetIndustryNO ("Green"));
			Assert.Equal (black.ID, Tree.GetIndustryID ("Black"));
			// Asked with a root's ID, this gives that root's own NO, 001; EmptyGUID gives "".
			Assert.Equal ("001", Tree.GetParentNo (tea.ID));
			Assert.Equal ("", Tree.GetParentNo (VelleRix.Helper.EmptyGUID));
			// These give the next free number. Tea already has children 001 and 002, so 003; the
			// root level holds only 001, so 002.
			Assert.Equal ("003", Tree.GetLastNoByParentID (tea.ID));
			Assert.Equal ("002", Tree.GetLastNoByParentID (VelleRix.Helper.EmptyGUID));
			Assert.Equal (VelleRix.Helper.GUIDToFormatString (green.ID) + ".html", Tree.GetFullUrl (green.ID));

			green.Title = "Green tea";
			Tree.UpdateIndustry (green);
			Assert.Equal ("Green tea", Tree.GetName (green.ID));
			// Deleting Tea removes its two children as well, leaving no industries.
			Tree.DeleteIndustry (tea.ID);
			Assert.Empty (Tree.GetIndustry ());
		}

		[Fact]
		public void DescendantCollection ()
		{
			Grow ();
			IndustryHelper t = Tree;
			Industry rooibos = t.AddIndustry (new Industry { Title = "Rooibos", IfLeaf = "0" }, VelleRix.Helper.EmptyGUID);
			// Each collecting call is given an empty SubIDs or SubIndustry list beforehand.
			site.Get<IndustryHelper> ().SubIDs = new List<string> ();
			// Both of Tea's leaves are counted, Black included despite its state.
			Assert.Equal (2, site.Get<IndustryHelper> ().GetAllLastByParentID (tea.ID).Count);
			t.SubIDs = new List<string> ();
			// A node with no children comes back as its own only bottom node.
			Assert.Equal (new[] { rooibos.ID }, t.GetLastByParentID (rooibos.ID).ToArray ());
			t.SubIndustry = new List<Industry> ();
			// This lookup is given Tea's title, not its ID, and finds the two children.
			Assert.Equal (2, t.GetAllChildIndustrysByParentID ("Tea").Count);
		}

		[Fact]
		public void ProductCountStatistics ()
		{
			Grow ();
			// Two approved supply articles (product type "01") in Green and one in Black.
			foreach (string[] a in new[] { new[] { "a1", green.ID }, new[] { "a2", green.ID }, new[] { "a3", black.ID } })
				site.Assistant.Insert (new Article { ID = a [0], IndustryID = a [1], State = 1, EnumState = "0001" + new string ('0', 16) });
			// Each industry gets one comma-separated count per ProductInfoType name, with the
			// supply type in the second place. Counts roll up to ancestors: Tea gets 3, Green's 2
			// plus Black's 1, although Black is in state 01.
			Assert.Equal (3, Tree.UpdateProductsCount ());
			Assert.StartsWith ("0,3,0,", Tree.GetIndustry (tea.ID).ProductsCount);
			Assert.StartsWith ("0,2,0,", Tree.GetIndustry (green.ID).ProductsCount);
			Assert.Equal (Enum.GetNames (typeof (VelleRix.CD.UserEnumLibrary.ProductInfoType)).Length, Tree.GetIndustry (black.ID).ProductsCount.Split (',').Length);
		}

		[Fact]
		public void IndustryCascadePicker ()
		{
			Grow ();
			IndustryCascadeHelper cascade = site.Get<IndustryCascadeHelper> ();
			// The div sits in a Page so the helper can register scripts through it.
			Page page = new Page ();
			HtmlGenericControl div = new HtmlGenericControl ("div");
			page.Controls.Add (div);
			cascade.InitSelectFrame (ref div);
			// The first list is rendered with name CatForm1, and the element for the next list is
			// present as CatForm2.
			Assert.Contains ("<select name=\"CatForm1\"", div.InnerHtml);
			Assert.Contains ("id=\"CatForm2\"", div.InnerHtml);
			// Scripts go in as startup blocks under two keys, and nothing is registered as an
			// include under the script key.
			cascade.InitJavascript (ref div);
			Assert.True (page.ClientScript.IsStartupScriptRegistered (typeof (IndustryCascadeHelper), "IndustryCascade_clientScript"));
			Assert.True (page.ClientScript.IsStartupScriptRegistered (typeof (IndustryCascadeHelper), "IndustryCascade_Init"));
			Assert.False (page.ClientScript.IsClientScriptIncludeRegistered (typeof (IndustryCascadeHelper), "IndustryCascade_clientScript"));
		}

		/// <summary>A page with the picker in its form, as the site renders one.</summary>
		class PickerPage : Page
		{
			/// <summary>
			/// The div goes inside an HtmlForm because startup scripts are written out within the
			/// server form, and the browser stub reads the first form's fields. The helper comes
			/// from the HelperFactory kept in application state under ApplicationID.
			/// </summary>
			protected override void OnInit (EventArgs e)
			{
				HtmlForm form = new HtmlForm ();
				HtmlGenericControl div = new HtmlGenericControl ("div");
				Controls.Add (form);
				form.Controls.Add (div);
				IndustryCascadeHelper cascade = ((VelleRix.Utils.HelperFactory)HttpContext.Current.Application [VelleRix.Utils.HelperFactory.ApplicationID]).GetHelper<IndustryCascadeHelper> ();
				cascade.InitSelectFrame (ref div);
				cascade.InitJavascript (ref div);
			}
		}

		/// <summary>
		/// Run with node -e, it reads the page from standard input and lets jsdom run its scripts.
		/// For each "id=value" argument it sets that element's value and fires change, then blur.
		/// It prints the first form's fields whose names start with Cat or Sel as name=value joined
		/// by semicolons.
		/// </summary>
		const string Browser = "const w = new (require('jsdom').JSDOM) (require('fs').readFileSync (0, 'utf8'), { runScripts: 'dangerously' }).window;"
			+ "for (const p of process.argv.slice (1)) { const s = w.document.getElementById (p.split ('=') [0]); s.value = p.split ('=') [1];"
			+ " s.dispatchEvent (new w.Event ('change')); s.dispatchEvent (new w.Event ('blur')); }"
			+ "console.log ([...new w.FormData (w.document.forms [0])].filter (f => /^(Cat|Sel)/.test (f [0])).map (f => f.join ('=')).join (';'));";

		/// <summary>
		/// The picker's page in a desktop browser (jsdom, its scripts running): picks each "list=value" in turn as a
		/// user does (change, then leave the list) and gives the fields the form then posts, "name=value;…".
		/// </summary>
		string Pick (params string[] picks)
		{
			// The page renders into this writer, and Flush pushes the buffered response into it
			// before the HTML is read.
			StringWriter html = new StringWriter ();
			HttpContext context = new HttpContext (new HttpRequest ("", "http://localhost/", ""), new HttpResponse (html));
			new PickerPage ().ProcessRequest (context);
			context.Response.Flush ();
			// Node runs in the tests folder so require can find jsdom there.
			ProcessStartInfo info = new ProcessStartInfo ("node", "-e \"" + Browser + "\" " + string.Join (" ", picks)) {
				WorkingDirectory = Repository.Path ("tests"), UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true };
			using (Process p = Process.Start (info)) {
				p.StandardInput.Write (html.ToString ());
				// Closing standard input ends the page for readFileSync on descriptor 0.
				p.StandardInput.Close ();
				// Output is read to the end before WaitForExit, so a full pipe cannot stall the
				// child while the test waits.
				string fields = p.StandardOutput.ReadToEnd ().Trim ();
				p.WaitForExit ();
				return fields;
			}
		}

		[Fact]
		public void PickerListsTitlesAsTextAndWorksWithOneLevel ()
		{
			// This title, with quotes and a closing script tag, must not break the page: its
			// scripts still run and post the expected fields.
			Industry tea = Tree.AddIndustry (new Industry { Title = "Tea \"1\" </script><script>x", IfLeaf = "0", EnumState = "00" }, VelleRix.Helper.EmptyGUID);
			Tree.AddIndustry (new Industry { Title = "Coffee", IfLeaf = "0", EnumState = "00" }, VelleRix.Helper.EmptyGUID);
			// With two roots and no children, picking Tea ends the choice. Tea's ID is posted as
			// the value with leaf 1, although Tea has IfLeaf 0.
			Assert.Equal ("CatForm1=" + tea.ID + ";SelFormValue=" + tea.ID + ";SelFormLeaf=1", Pick ("CatForm1=" + tea.ID));
			Tree.AddIndustry (new Industry { Title = "Green", IfLeaf = "1", EnumState = "00" }, tea.ID);
			// Once Tea has a child, the posted fields differ, but CatForm1 still leads.
			Assert.StartsWith ("CatForm1=" + tea.ID + ";", Pick ("CatForm1=" + tea.ID));
		}

		[Fact]
		public void PickerPostsTheChosenLeafOfAMiddleList ()
		{
			Grow ();
			Industry oolong = Tree.AddIndustry (new Industry { Title = "Oolong", IfLeaf = "0", EnumState = "00" }, tea.ID);
			Tree.AddIndustry (new Industry { Title = "Tieguanyin", IfLeaf = "1", EnumState = "00" }, oolong.ID);
			// Picking Oolong in the second list opens a further list. Choosing Green in that same
			// list afterwards drops it again, so no CatForm3 is posted and Green becomes the value
			// with leaf 1.
			Assert.Equal ("CatForm1=" + tea.ID + ";CatForm2=" + green.ID + ";SelFormValue=" + green.ID + ";SelFormLeaf=1",
				Pick ("CatForm1=" + tea.ID, "CatForm2=" + oolong.ID, "CatForm2=" + green.ID));
		}
	}
}
