/*
 * Persists the whole GameData as one JSON string under a single PlayerPrefs key and restores it,
 * falling back to a new GameData when nothing usable is stored.
 */
using UnityEngine;
using Managers;
using Newtonsoft.Json;

namespace Saver
{
    public static class SaveManager
    {
        private const string dataKey = "GameData";

        public static GameData Load()
        {
            var stringValue = PlayerPrefs.GetString(dataKey, "");
            // A missing key yields an empty string, which deserializes to null and leads to the
            // default below.
            var data = JsonConvert.DeserializeObject<GameData>(stringValue);
            if (data == null)
            {
                data = new GameData();//Default Init
            }

            return data;
        }

        public static void Save(GameData data)
        {
            string stringValue = JsonConvert.SerializeObject(data);
            PlayerPrefs.SetString(dataKey, stringValue);
        }

        public static void ResetProgress()
        {
            PlayerPrefs.DeleteKey(dataKey);
        }
    }
}
