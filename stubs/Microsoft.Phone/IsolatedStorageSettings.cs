/*
 * Stand-in for the phone runtime: the application's settings store, kept in memory for the run.
 */
using System;
using System.Collections.Generic;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        private readonly Dictionary<string, object> m_Settings = new Dictionary<string, object>();

        public static IsolatedStorageSettings ApplicationSettings { get; } = new IsolatedStorageSettings();

        public object this[string key]
        {
            get { return m_Settings[key]; }
            set { m_Settings[key] = value; }
        }

        public bool Contains(string key)
        {
            return m_Settings.ContainsKey(key);
        }

        // Throws ArgumentException when the key is present.
        public void Add(string key, object value)
        {
            m_Settings.Add(key, value);
        }

        public bool Remove(string key)
        {
            return m_Settings.Remove(key);
        }

        public void Save()
        {
        }
    }
}
