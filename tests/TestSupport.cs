using System;
using System.Collections;
using System.IO;
using System.Reflection;
using CalsaLio.Strange;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalsaLio.Tests {
    /// <summary>
    /// Each test starts from an empty engine with its own saved data folder, and reads what was printed.
    /// </summary>
    public abstract class EngineTest : IDisposable {
        private readonly StringWriter output = new StringWriter();
        private readonly TextWriter console = Console.Out;

        protected EngineTest() {
            NewDevice();
            Environment.SetEnvironmentVariable("FIREBASE_DATABASE_PATH", null);
            Environment.SetEnvironmentVariable("FIREBASE_REMOTE_CONFIG_PATH", null);
            ResetEngine();
            Console.SetOut(output);
        }

        /// <summary>
        /// A new saved data folder, as another device would have.
        /// </summary>
        protected static void NewDevice() {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "colorjump-tests", Guid.NewGuid().ToString("N")));
        }

        /// <summary>
        /// Drops every object and scene as a closed application would; saved data stays.
        /// </summary>
        protected static void ResetEngine() {
            Engine.Reset();
            // Contexts are kept by type for the process; each boot makes them anew.
            ((IDictionary)typeof(HContext).GetField("contextMap", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        }

        protected string Output => output.ToString();

        protected static void Set(object target, string field, object value) => ColorJump.Example.Scenes.Set(target, field, value);

        /// <summary>
        /// An exception the engine logged (as Unity does, going on) fails the test too.
        /// </summary>
        public void Dispose() {
            Console.SetOut(console);
            ResetEngine();
            Assert.DoesNotContain("[Exception]", Output);
        }
    }
}
