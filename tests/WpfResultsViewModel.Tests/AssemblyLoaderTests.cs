/*
 * Checks that the library names below resolve, through Costura's loader, to assemblies embedded as
 * resources, and that an unknown name resolves to nothing.
 */
using System.Reflection;
using Xunit;

namespace WpfResultsViewModel.Tests
{
    public class AssemblyLoaderTests
    {
        [Theory]
        [InlineData("Additionals")]
        [InlineData("IstraReportGenerator")]
        [InlineData("WpfReportMaker")]
        public void ResolvesEachLibraryFromTheProgramsOwnResources(string name)
        {
            Assembly assembly = Costura.AssemblyLoader.ResolveAssembly(name + ", Version=1.0.0.0, Culture=neutral, PublicKeyToken=null");

            Assert.NotNull(assembly);
            Assert.Equal(name, assembly.GetName().Name);
            // An empty Location means the assembly was loaded from bytes, not from a file on disk.
            Assert.Equal(string.Empty, assembly.Location);
        }

        [Fact]
        public void UnknownNameGivesNullAgainOnTheSecondRequest()
        {
            Assert.Null(Costura.AssemblyLoader.ResolveAssembly("NoSuchLibrary, Version=1.0.0.0"));
            // The repeated call checks that a failed lookup still gives null on a second request.
            Assert.Null(Costura.AssemblyLoader.ResolveAssembly("NoSuchLibrary, Version=1.0.0.0"));
        }
    }
}
