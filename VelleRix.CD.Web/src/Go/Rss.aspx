<%@ Page Language="C#" ContentType="text/xml" %>
<%-- The RSS feed that CDRsstControl links to: the newest approved articles of the channel ColoumnID (all channels
     when empty), only those with the Tag when one is given, only home-page ones when ShowAtHome is "-1";
     PageSize of them (10 when not above 0). --%>
<script runat="server">
	protected override void Render(HtmlTextWriter writer)
	{
		VelleRix.Utils.HelperFactory factory = (VelleRix.Utils.HelperFactory)Application[VelleRix.Utils.HelperFactory.ApplicationID];
		VelleRix.CD.ChannelHelper channels = factory.GetHelper<VelleRix.CD.ChannelHelper>();
		string channelID = Request["ColoumnID"] ?? "";
		int count;
		if (!int.TryParse(Request["PageSize"], out count) || count <= 0)
			count = 10;
		string site = Request.Url.GetLeftPart(UriPartial.Authority);
		System.Xml.XmlWriter xml = System.Xml.XmlWriter.Create(writer, new System.Xml.XmlWriterSettings { OmitXmlDeclaration = true });
		xml.WriteStartElement("rss");
		xml.WriteAttributeString("version", "2.0");
		xml.WriteStartElement("channel");
		xml.WriteElementString("title", channelID == "" ? "RSS" : channels.GetChannel(channelID, "ID", "Name").Name);
		xml.WriteElementString("link", site + (channelID == "" ? "/" : channels.GetFullUrl(channelID)));
		xml.WriteElementString("description", "");
		foreach (VelleRix.CD.Article a in factory.GetHelper<VelleRix.CD.ArticleHelper>().QueryArticlesAtHomepage(channelID, Request["ShowAtHome"] == "-1", false, Request["Tag"], count, null, true))
		{
			xml.WriteStartElement("item");
			xml.WriteElementString("title", a.Title);
			xml.WriteElementString("link", site + a.GetFullUrlWithChannel(channels.GetFullUrl(a.OwnerID)));
			xml.WriteElementString("description", a.Description ?? "");
			xml.WriteElementString("pubDate", a.Updated.ToUniversalTime().ToString("r"));
			xml.WriteEndElement();
		}
		xml.WriteEndElement();
		xml.WriteEndElement();
		xml.Flush();
	}
</script>
