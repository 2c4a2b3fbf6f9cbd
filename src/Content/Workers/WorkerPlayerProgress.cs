/*
 * Keeps the player's progress in memory and persists it as a protobuf file under Unity's
 * persistent data folder. Init loads the file, or starts with fresh data if none exists.
 * ResetProgress replaces the data and writes it to disk at once.
 */
using Assets.Source.Core.Data.SaveData;
using Assets.Source.Patterns.ScriptableObjects;
using ProtoBuf;
using System.IO;
using UnityEngine;

namespace Assets.Source.Content.Workers
{
    public class WorkerPlayerProgress : Worker
    {
        /// <summary>
        /// Starts with a slash because it is appended directly to persistentDataPath.
        /// </summary>
        private const string FILENAME_PROGRESS = "/progress.bin";

        public ProgressData Data;

        public static string ProgressDataPath => Application.persistentDataPath + FILENAME_PROGRESS;

        protected override void VInit()
        {
            base.VInit();
            LoadProgress();
        }

        public void LoadProgress()
        {
            if (!File.Exists(ProgressDataPath))
            {
                Data = new ProgressData();
                return;
            }

            using (var fileStream = File.OpenRead(ProgressDataPath))
            {
                Data = Serializer.Deserialize<ProgressData>(fileStream);
            }
        }

        public void SaveProgress()
        {
            // File.Create truncates any existing file, so each save fully replaces the previous
            // one.
            var fileStream = File.Create(ProgressDataPath);
            Serializer.Serialize(fileStream, Data);
            fileStream.Flush();
            fileStream.Close();
        }

        public void ResetProgress()
        {
            Data = new ProgressData();
            SaveProgress();
        }
    }
}
