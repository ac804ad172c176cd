// The namespace this part imports that holds none of its own types: a using directive needs it to
// exist in this assembly.
namespace VelleRix.CD.Common { }
