// Stands in for the PassportAlliance type of the SSO server's generated SOAP client proxy:
// a passport's binding to an account on one site.
namespace SSO.Proxy.SSO
{
	public class PassportAlliance
	{
		public string AccountID { get; set; }
	}
}
