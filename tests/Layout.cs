using System;
using System.IO;
using Xunit;

// The runner starts in the test assembly's folder; every test works in tests/run.sh's temporary
// folder (AGE_TEST_DIR, also HOME), where the Windows folders that the library names are laid out
// once, before the first test.
public sealed class LayoutFixture
{
    public LayoutFixture()
    {
        Directory.SetCurrentDirectory(Environment.GetEnvironmentVariable("AGE_TEST_DIR") ?? Path.GetTempPath());
        FOLDERS.LAYOUT(Directory.GetCurrentDirectory());
    }
}

[CollectionDefinition("AGE")]
public class AgeCollection : ICollectionFixture<LayoutFixture> { }
