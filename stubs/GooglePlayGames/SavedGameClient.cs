// Stand-in for Google Play Games' saved games (GooglePlayGames.BasicApi.SavedGame), as
// src/CloudManager.cs calls them. Each slot is a file in the folder PlayGamesSavedGames under
// UnityEngine.Application.persistentDataPath (read anew on each call), named by the slot's file
// name. Every call answers at once:
// - the picker selects the newest slot (last written), or, when there is none and creating is
//   allowed, a new slot whose metadata has an empty file name; otherwise it reports UserClosedUI;
// - open gives an open slot for a file name (the file is made only when committed);
// - commit writes the bytes to the slot's file; read gives its bytes (none for a slot never
//   committed).
using System;
using System.IO;
using GooglePlayGames.BasicApi;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SelectUIStatus
    {
        SavedGameSelected,
        UserClosedUI,
    }

    public enum SavedGameRequestStatus
    {
        Success,
        BadInputError,
    }

    // How a conflict between copies of a slot is settled. Slots here have one copy, so there
    // is never a conflict.
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
    }

    public interface ISavedGameMetadata
    {
        string Filename { get; }
    }

    // What a commit changes in a slot's metadata besides its bytes. The files here keep only
    // the bytes, so the played time and description are taken and dropped.
    public class SavedGameMetadataUpdate
    {
        private SavedGameMetadataUpdate()
        {
        }

        public class Builder
        {
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime)
            {
                return this;
            }

            public Builder WithUpdatedDescription(string newDescription)
            {
                return this;
            }

            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback);

        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}

namespace GooglePlayGames
{
    using GooglePlayGames.BasicApi.SavedGame;

    internal class SavedGameClient : ISavedGameClient
    {
        internal const string FolderName = "PlayGamesSavedGames";

        private sealed class SlotMetadata : ISavedGameMetadata
        {
            public string Filename { get; private set; }
            // Only a slot given by open may be committed or read.
            public bool IsOpen { get; private set; }

            public SlotMetadata(string filename, bool isOpen)
            {
                Filename = filename;
                IsOpen = isOpen;
            }
        }

        private static string Folder()
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, FolderName);
        }

        private static bool IsGoodFilename(string filename)
        {
            if (string.IsNullOrEmpty(filename) || filename == "." || filename == "..")
            {
                return false;
            }
            return filename.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && filename.IndexOf('\\') < 0;
        }

        // The slot's file, or null when the metadata is not an open slot of this client.
        private static string OpenSlotPath(ISavedGameMetadata metadata)
        {
            SlotMetadata slot = metadata as SlotMetadata;
            if (slot == null || !slot.IsOpen)
            {
                return null;
            }
            return Path.Combine(Folder(), slot.Filename);
        }

        public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI,
            bool showDeleteSaveUI, Action<SelectUIStatus, ISavedGameMetadata> callback)
        {
            string newest = null;
            DateTime newestTime = DateTime.MinValue;
            string folder = Folder();
            if (Directory.Exists(folder))
            {
                foreach (string path in Directory.GetFiles(folder))
                {
                    DateTime written = File.GetLastWriteTimeUtc(path);
                    string name = Path.GetFileName(path);
                    if (newest == null || written > newestTime
                        || (written == newestTime && string.CompareOrdinal(name, newest) > 0))
                    {
                        newest = name;
                        newestTime = written;
                    }
                }
            }

            if (newest != null)
            {
                callback(SelectUIStatus.SavedGameSelected, new SlotMetadata(newest, false));
            }
            else if (showCreateSaveUI)
            {
                callback(SelectUIStatus.SavedGameSelected, new SlotMetadata(string.Empty, false));
            }
            else
            {
                callback(SelectUIStatus.UserClosedUI, null);
            }
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            if (!IsGoodFilename(filename))
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            callback(SavedGameRequestStatus.Success, new SlotMetadata(filename, true));
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            string path = OpenSlotPath(metadata);
            if (path == null || updatedBinaryData == null)
            {
                callback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, updatedBinaryData);
            // The slot given back is closed: committing or reading it again needs a new open.
            callback(SavedGameRequestStatus.Success, new SlotMetadata(metadata.Filename, false));
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            string path = OpenSlotPath(metadata);
            if (path == null)
            {
                completedCallback(SavedGameRequestStatus.BadInputError, null);
                return;
            }
            byte[] bytes = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
            completedCallback(SavedGameRequestStatus.Success, bytes);
        }
    }
}
