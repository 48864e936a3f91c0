using System.Runtime.CompilerServices;

// The tests reach the converter, which is internal.
[assembly: InternalsVisibleTo("WindowsApplication1.Tests")]
