// The namespaces this part imports that hold none of its own types: a using directive needs
// each to exist in this assembly.
namespace CD.Utils { }
namespace CD.Module.TCP { }
namespace VelleRix.Site { }
namespace VelleRix.CD.Common { }
namespace VelleRix.CD.Utils { }
