using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BrivaRix.Tests")]
