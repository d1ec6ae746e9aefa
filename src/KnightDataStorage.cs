/*
 * Keeps one cached KnightStorage object for the app and persists it in the isolated storage
 * application settings under a single key. Reading KnightStore loads it lazily from the settings
 * the first time, or creates a fresh default when nothing is stored, so callers always get a
 * non-null instance. Saving writes the cached instance back and raises KnightStorageUpdated.
 * Deleting removes the key and clears the cache, so the next read starts from defaults.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows.Controls.Primitives;


namespace Knight_Moves
{
    public static class KnightDataStorage
    {
        private static readonly IsolatedStorageSettings appSettings = IsolatedStorageSettings.ApplicationSettings;

        /// <summary>
        /// Cached settings object; null until the first load and again after DeleteKnightData.
        /// </summary>
        private static KnightStorage m_KnightStorage = null;

        public static event EventHandler KnightStorageUpdated = null;
        public static event EventHandler KnightStorageLoaded = null;

        public static KnightStorage KnightStore
        {
            get
            {
                // Runs the lazy load on every access; once the cache is set this is only a null
                // check.
                LoadKnightData();
                return m_KnightStorage;
            }
        }

        public static void SaveKnightData()
        {
            DumpKnightStorage();
            appSettings[Constants.KNIGHTGAMEKEY] = m_KnightStorage;
            appSettings.Save();
            NotifyKnightDataUpdated();
        }

        public static void LoadKnightData()
        {
            if (m_KnightStorage == null)
            {
                // KnightStorageLoaded is raised only when the object comes from the settings; the
                // default created below raises no event.
                if (appSettings.Contains(Constants.KNIGHTGAMEKEY))
                {
                    m_KnightStorage = (KnightStorage)appSettings[Constants.KNIGHTGAMEKEY];
                    DumpKnightStorage();
                    NotifyKnightDataLoaded();
                }
            }

            // Covers both a missing key and a stored null value, which the cast above turns into a
            // null reference.
            if(m_KnightStorage == null)
            {
                m_KnightStorage = new KnightStorage();
            }
        }

        public static void DeleteKnightData()
        {
            appSettings.Remove(Constants.KNIGHTGAMEKEY);
            appSettings.Save();
            // With the key gone and the cache null, the next KnightStore read builds a new default
            // KnightStorage.
            m_KnightStorage = null;
            NotifyKnightDataUpdated();
        }

        private static void DumpKnightStorage()
        {
        }

        private static void NotifyKnightDataUpdated()
        {
            if (KnightStorageUpdated != null)
            {
                // Listeners get a null sender and null args, so they must read KnightStore
                // themselves to see the data.
                KnightStorageUpdated(null, null);
            }
        }

        private static void NotifyKnightDataLoaded()
        {
            if (KnightStorageLoaded != null)
            {
                KnightStorageLoaded(null, null);
            }
        }
    }
}
