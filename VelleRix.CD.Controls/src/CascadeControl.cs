using System;
using System.IO;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

namespace VelleRix.CD.Controls
{
    /// <summary>
    /// A province select and a city select: choosing a province fills the city select with that
    /// province's cities. The places come from the site's dictionary ~/Config/Dictionary/provinces.xml,
    /// whose root &lt;provinces&gt; holds one element per province and, inside it, one per city,
    /// each naming itself in its first attribute. When ProvinceTextBoxID and CityTextBoxID name
    /// text boxes beside the control, the chosen names are written into them.
    /// </summary>
    public class CascadeControl : WebControl
    {
        public CascadeControl()
            : base(HtmlTextWriterTag.Span)
        {
        }

        /// <summary>ID of the text box, in the same naming container, that receives the chosen province.</summary>
        public string ProvinceTextBoxID
        {
            get { return (string)ViewState["ProvinceTextBoxID"]; }
            set { ViewState["ProvinceTextBoxID"] = value; }
        }

        /// <summary>ID of the text box, in the same naming container, that receives the chosen city.</summary>
        public string CityTextBoxID
        {
            get { return (string)ViewState["CityTextBoxID"]; }
            set { ViewState["CityTextBoxID"] = value; }
        }

        protected override void RenderContents(HtmlTextWriter writer)
        {
            string provinceBox = TextBoxClientID(ProvinceTextBoxID);
            string cityBox = TextBoxClientID(CityTextBoxID);
            string citySelect = ClientID + "_City";

            // The province's cities ride on its option, separated by "|", and the onchange script
            // refills the city select from them.
            string onProvinceChange = "var c=document.getElementById('" + citySelect + "');c.options.length=0;"
                + "var o=this.options[this.selectedIndex];var s=o.getAttribute('data-cities');"
                + "if(s){var a=s.split('|');for(var i=0;i<a.length;i++)c.options.add(new Option(a[i],a[i]));}";
            if (provinceBox != null)
                onProvinceChange += "document.getElementById('" + provinceBox + "').value=o.value;";
            if (cityBox != null)
                onProvinceChange += "document.getElementById('" + cityBox + "').value=c.value;";

            writer.Write("<select name=\"" + UniqueID + "$Province\" id=\"" + ClientID + "_Province\" onchange=\""
                + HttpUtility.HtmlAttributeEncode(onProvinceChange) + "\">");
            writer.Write("<option value=\"\"></option>");
            XmlDocument places = LoadPlaces();
            if (places != null)
            {
                foreach (XmlNode province in places.DocumentElement.ChildNodes)
                {
                    if (province.NodeType != XmlNodeType.Element)
                        continue;
                    string cities = "";
                    foreach (XmlNode city in province.ChildNodes)
                    {
                        if (city.NodeType == XmlNodeType.Element)
                            cities += (cities.Length > 0 ? "|" : "") + city.Attributes[0].Value;
                    }
                    string name = HttpUtility.HtmlAttributeEncode(province.Attributes[0].Value);
                    writer.Write("<option value=\"" + name + "\" data-cities=\"" + HttpUtility.HtmlAttributeEncode(cities) + "\">" + name + "</option>");
                }
            }
            writer.Write("</select>");

            writer.Write("<select name=\"" + UniqueID + "$City\" id=\"" + citySelect + "\"");
            if (cityBox != null)
                writer.Write(" onchange=\"document.getElementById('" + cityBox + "').value=this.value;\"");
            writer.Write("></select>");
        }

        private string TextBoxClientID(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            Control box = NamingContainer.FindControl(id);
            return box == null ? null : box.ClientID;
        }

        private XmlDocument LoadPlaces()
        {
            string path = Context.Server.MapPath("~/Config/Dictionary/provinces.xml");
            if (!File.Exists(path))
                return null;
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            return doc;
        }
    }
}
