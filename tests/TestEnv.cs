using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Test helper: every test runs with its own temporary PERSISTENT_DATA_PATH, set before the game reads it.
public static class TestEnv
{
    static TestEnv()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("TEMPORARY_CACHE_PATH", Path.Combine(dir, "cache"));
        DataPath = dir;
    }

    public static string DataPath { get; private set; }

    public static void Init() { }
}
