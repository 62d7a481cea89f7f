using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    /// <summary>
    /// Starts the program the way the example does (its scene builders, "First Load", 60 frames a second)
    /// and drives it with the typed commands. The game's static state is put back to its first values
    /// before each run, as a new process would have it.
    /// </summary>
    public static class Play
    {
        static Dictionary<FieldInfo, object> initialStatics;

        public static string Folder { get; private set; }

        /// <summary>Starts a run in a new folder (or the given one) and, unless told not to, waits for the title screen.</summary>
        public static void Start(bool toTitle = true, string folder = null)
        {
            UnityEngine.Debug.Output = TextWriter.Null;
            RestoreStatics();
            Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            Host.Start(Folder);
            if (toTitle)
                Frames(70);
        }

        /// <summary>Starts a game from the title's start button and waits until the level is up.</summary>
        public static void StartGame()
        {
            Start();
            Do("ui submit");
            Frames(10);
        }

        public static string Do(string command) => Host.Execute(command);

        public static void Frames(int count) => EngineHost.Step(count);

        public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

        public static IEnumerable<string> Scenes()
        {
            for (int i = 0; i < UnityEngine.SceneManagement.SceneManager.sceneCount; i++)
                yield return UnityEngine.SceneManagement.SceneManager.GetSceneAt(i).name;
        }

        public static string Selected() => Host.Events().currentSelectedGameObject?.name;

        /// <summary>Navigates the selection down (or up) until the named button is selected.</summary>
        public static void Select(string name)
        {
            for (int i = 0; i < 12 && Selected() != name; i++)
                Do("ui down");
            for (int i = 0; i < 12 && Selected() != name; i++)
                Do("ui up");
            Assert.Equal(name, Selected());
        }

        static IEnumerable<FieldInfo> GameStatics() => typeof(global::Game).Assembly.GetTypes()
            .Where(t => !t.IsGenericTypeDefinition)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);

        static object Copy(object value) => value is Array array ? array.Clone() : value;

        static void RestoreStatics()
        {
            if (initialStatics == null)
            {
                initialStatics = new Dictionary<FieldInfo, object>();
                foreach (FieldInfo field in GameStatics())
                    initialStatics[field] = Copy(field.GetValue(null));
            }
            foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
                pair.Key.SetValue(null, Copy(pair.Value));
        }
    }
}
