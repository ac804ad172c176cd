using System.Xml;

namespace VelleRix.SM
{
	/// <summary>
	/// An object that writes itself to an XML element and reads itself back from one.
	/// </summary>
	public interface IX
	{
		XmlElement ToXml (XmlDocument doc);

		IX FromXml (XmlElement xe);
	}
}
