using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WindowsApplication1.Tests")]
