namespace VelleRix.CD
{
	/// <summary>Fixed paths of the site.</summary>
	public static class Constants
	{
		/// <summary>URL of the templates folder.</summary>
		public const string TemplateUrlPath = "/cgi-bin/templates";

		/// <summary>URL of the controls' resources (scripts, images).</summary>
		public const string ControlUrlPath = "/cgi-bin/templates/controls";

		/// <summary>Folder of the content-model XML files (c-index.xml …), relative to the site root.</summary>
		public const string ContentModelXmlPath = "cgi-bin/contentmodels";

		/// <summary>Folder of the channels' own files (images, attachments), from the site root.</summary>
		public const string ChannelPath = "/_data/Channels";
	}
}
