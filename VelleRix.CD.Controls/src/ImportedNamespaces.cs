// The namespaces this part imports that hold none of its own types: a using directive needs
// each to exist in this assembly.
namespace VelleRix.CD.Common { }
namespace VelleRix.CD.WebClientsUtilities { }
namespace VelleRix.ID.Client.Proxy { }
namespace VelleRix.ID.Core { }
namespace VelleRix.WebServices.IDClient { }
namespace VelleRix.AccessContol.Module.ServiceProxy { }
