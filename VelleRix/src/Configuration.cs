/*
 * Holds the paths and argument list that a component receives through ISiteComponent.Config. Each
 * property is a plain get/set over a private field with no defaults or checks, so any value left
 * unset stays null.
 */
using System;

namespace VelleRix
{
	[Serializable()]
	public class Configuration
	{
		public Configuration ()
		{
		}

		public string ExecutePath {
			get { return executePath; }
			set { executePath = value; }
		}

		public string DataPath {
			get { return dataPath; }
			set { dataPath = value; }
		}

		public string WebPath {
			get { return webPath; }
			set { webPath = value; }
		}

		public string SharePath {
			get { return sharePath; }
			set { sharePath = value; }
		}

		public string SourcePath {
			get { return sourcePath; }
			set { sourcePath = value; }
		}

		public string TargetPath {
			get { return targetPath; }
			set { targetPath = value; }
		}

		/// <summary>
		/// The array is stored and returned by reference, so changing its elements changes this
		/// configuration.
		/// </summary>
		public string[] Arguments {
			get { return arguments; }
			set { arguments = value; }
		}

		private string executePath;
		private string dataPath;
		private string webPath;
		private string sharePath;
		private string sourcePath;
		private string targetPath;
		private string[] arguments;
	}
}
