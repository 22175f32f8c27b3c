/*
 * Points PlayerPrefs at a per-process temp file before any test, and runs tests one at a time
 * since they share it.
 */
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Setup
{
    /// <summary>Keeps the tests' PlayerPrefs off the user's file.</summary>
    [ModuleInitializer]
    internal static void UseTestPrefs()
    {
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "sudoku-tests-" + System.Environment.ProcessId + ".json");
    }
}
