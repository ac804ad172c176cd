using System;
using System.Collections.Generic;
using Thinkment.Data;
using VelleRix.CD;

namespace VelleRix.Utils
{
	/// <summary>
	/// Hands out the site's helpers: one shared instance per helper type, working through the
	/// factory's ObjectAssistant. The site keeps its factory in Application[ApplicationID].
	/// </summary>
	public class HelperFactory
	{
		/// <summary>The Application-state key of the site's factory.</summary>
		public const string ApplicationID = "VelleRix.Utils.HelperFactory";

		readonly ObjectAssistant assistant;
		readonly Dictionary<Type, BaseHelper> helpers = new Dictionary<Type, BaseHelper>();

		public HelperFactory(ObjectAssistant assistant)
		{
			this.assistant = assistant;
		}

		/// <summary>The helper of type T, created with the factory's ObjectAssistant on first request.</summary>
		public T GetHelper<T>() where T : BaseHelper, new()
		{
			lock (helpers)
			{
				BaseHelper helper;
				if (!helpers.TryGetValue(typeof(T), out helper))
				{
					helper = new T();
					helper.Assistant = assistant;
					helpers.Add(typeof(T), helper);
				}
				return (T)helper;
			}
		}
	}
}
