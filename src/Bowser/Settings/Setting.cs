using System;
using UnityEngine;

namespace Bowser.Settings
{
    /// <summary>
    /// A local setting kept under its key in PlayerPrefs, so it survives a restart.
    /// </summary>
    public class Setting<T>
    {
        private readonly string key;

        public T value { get; private set; }

        public Setting(string key, T defaultValue)
        {
            this.key = key;
            value = (T)Convert.ChangeType(PlayerPrefs.GetString(key, Convert.ToString(defaultValue)), typeof(T));
        }

        public void SetValue(T newValue)
        {
            value = newValue;
            PlayerPrefs.SetString(key, Convert.ToString(newValue));
        }
    }
}
