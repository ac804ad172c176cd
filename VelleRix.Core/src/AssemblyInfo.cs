using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("VelleRix.Tests")]
