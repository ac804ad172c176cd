using System;

namespace VelleRix.CD
{
	/// <summary>A file attached to an article; table Attachment. FilePath is the virtual folder of the file.</summary>
	[Serializable]
	public class Attachment
	{
		public Attachment()
		{
			Created = DateTime.Now;
		}

		public string ID { get; set; }
		public string ArticleID { get; set; }
		public string FileName { get; set; }
		public string FilePath { get; set; }
		public string FileType { get; set; }
		public int FileSize { get; set; }
		public DateTime Created { get; set; }
	}
}
