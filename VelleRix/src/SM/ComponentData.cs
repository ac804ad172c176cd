/*
 * Serializable record of an ID, title and description; ISiteComponent exposes an array of these as
 * its Data.
 */
using System;

namespace VelleRix.SM
{
	[Serializable()]
	public class ComponentData
	{
		public ComponentData ()
		{
		}

		private string id;

		public string ID {
			get { return id; }
			set { id = value; }
		}

		private string title;

		public string Title {
			get { return title; }
			set { title = value; }
		}

		private string description;

		public string Description {
			get { return description; }
			set { description = value; }
		}
	}
}
