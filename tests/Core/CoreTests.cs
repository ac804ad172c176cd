/*
 * Checks HelperFactory caching, StateManagement's fixed-width state strings, We7Cache expiry with
 * its null flags, and system parameters stored in a site folder.
 */
using System.Threading;
using Jalterel.Cache;
using Thinkment.Data;
using VelleRix.CD;
using VelleRix.Utils;
using Xunit;
using Business = VelleRix.UserEnumLibrary.Business;
using EnumLibrary = VelleRix.CD.UserEnumLibrary;

namespace VelleRix.Tests.Core
{
	public class CoreTests
	{
		[Fact]
		public void FactoryHandsOutOneHelperPerTypeWithItsAssistant ()
		{
			ObjectAssistant assistant = new ObjectAssistant ();
			HelperFactory factory = new HelperFactory (assistant);
			CDHelper first = factory.GetHelper<CDHelper> ();
			// A second request returns the cached instance, not a new helper.
			Assert.Same (first, factory.GetHelper<CDHelper> ());
			Assert.Same (assistant, first.Assistant);
		}

		[Fact]
		public void StateSlotsAreSetAndReadBack ()
		{
			// A record without a state gets a full one; each business writes only its own slot.
			string state = StateManagement.StateProcess (null, EnumLibrary.Business.Commend, 2);
			// Passing the previous state keeps the Commend slot while Recruiting writes its own.
			state = StateManagement.StateProcess (state, EnumLibrary.Business.Recruiting, 1);
			// The state is 20 characters, and each business's value takes two characters at its
			// EnumLibrary.Position offset.
			Assert.Equal (20, state.Length);
			Assert.Equal (StateManagement.ConvertEnumToStr (EnumLibrary.CompanyBaseInfoType.HomeCommend),
				state.Substring (EnumLibrary.Position [4], 2));
			Assert.Equal ("01", state.Substring (EnumLibrary.Position [10], 2));
			Assert.Equal (EnumLibrary.CompanyBaseInfoType.HomeCommend, StateManagement.GetStateValueEnum (state, Business.Commend));
			// StateInitialize gives a blank state, and value 1 in the CompanyProduct slot is named
			// "Provide".
			Assert.Equal ("Provide", StateManagement.GetStateName (
				StateManagement.StateProcess (StateManagement.StateInitialize (), Business.CompanyProduct, 1), Business.CompanyProduct));
		}

		[Fact]
		public void CacheStoresAndExpiresValuesAndNullFlags ()
		{
			We7Cache cache = new We7Cache ();
			cache.Duration = System.TimeSpan.FromMilliseconds (300);
			cache.AddObject ("k", "value", true);
			// Storing null records NullStored under the key plus "flag". A non-null value leaves
			// no flag, as "kflag" shows.
			cache.AddObject ("n", null, true);
			Assert.Equal ("value", cache.RetrieveObject ("k"));
			Assert.Null (cache.RetrieveOriginObject ("kflag"));
			Assert.Equal (We7Cache.CacheFlag.NullStored, cache.RetrieveOriginObject ("nflag"));
			// The sleep is well past the 300 ms Duration, so both the value and the flag have
			// expired.
			Thread.Sleep (1000);
			Assert.Null (cache.RetrieveObject ("k"));
			Assert.Null (cache.RetrieveOriginObject ("nflag"));
		}

		[Fact]
		public void SystemParameterIsWrittenAndReadBack ()
		{
			using (TempFolder site = new TempFolder ()) {
				CDHelper helper = new CDHelper ();
				helper.UpdateSystemParameter ("ID.Url", "http://old/", site.Path);
				// The second write replaces the first value.
				helper.UpdateSystemParameter ("ID.Url", "http://id/", site.Path);
				// The parameter is read back from the static SiteRoot, which the finally block
				// clears again.
				BaseHelper.SiteRoot = site.Path;
				try {
					Assert.Equal ("http://id/", helper.GetSystemParameter ("ID.Url"));
					Assert.Null (helper.GetSystemParameter ("CD.RootUrl"));
				} finally {
					BaseHelper.SiteRoot = null;
				}
			}
		}
	}
}
