using System;
using System.IO;

namespace VelleRix.Tests
{
	/// <summary>A fresh folder under the system's temp path, removed on Dispose.</summary>
	public sealed class TempFolder : IDisposable
	{
		public readonly string Path = System.IO.Path.Combine (System.IO.Path.GetTempPath (), "vrx-" + Guid.NewGuid ().ToString ("N"));

		public TempFolder ()
		{
			Directory.CreateDirectory (Path);
		}

		public string File (string name)
		{
			return System.IO.Path.Combine (Path, name);
		}

		public void Dispose ()
		{
			if (Directory.Exists (Path))
				Directory.Delete (Path, true);
		}
	}
}
