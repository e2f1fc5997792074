/*
 * Holds the settings saved on the device: the user's id, each hull's weapon loadout, and the rated
 * and music flags. LitJson writes and reads the whole object. The folder and file path are private
 * fields that are not serialized, so SetSavePath, or the constructor that takes paths, must run
 * before WriteChanges.
 */
using LitJson;
using System.Collections.Generic;
using System.IO;

public class UserLocalModel
{
    public class EquippedWeaponsClass
    {
        public EquippedWeaponsClass() { }
        public EquippedWeaponsClass(int[] frontweapons, int[] rearweapons)
        {
            FrontWeapons = frontweapons;
            RearWeapons = rearweapons;
        }
        public int[] FrontWeapons { get; private set; }
        public int[] RearWeapons { get; private set; }
    }

    /// <summary>A hull's id and its loadout, saved as {"Key":..,"Value":..}.</summary>
    public class EquippedWeaponsOnHull
    {
        /// <summary>
        /// In UpdateLocalModel's entries this holds the hull's ItemId.
        /// </summary>
        public int Key;
        public EquippedWeaponsClass Value;
    }

    private string _saveFolder;
    private string _localFileName;

    public string SocialId;
    public List<EquippedWeaponsOnHull> EquippedWeaponsOnHulls = new List<EquippedWeaponsOnHull>();

    public UserLocalModel(string saveFolder, string localFileName)
        : this()
    {
        SetSavePath(saveFolder, localFileName);
    }

    /// <summary>
    /// LitJson also uses this constructor, so these defaults remain for any key missing from the
    /// saved JSON.
    /// </summary>
    public UserLocalModel()
    {
        SocialId = null;
        Music = true;
        Rated = false;
    }

    bool _rated;
    public bool Rated
    {
        get { return _rated; }
        set { _rated = value; }
    }

    private bool _music;
    public bool Music
    {
        get { return _music; }
        set { _music = value; }
    }

    public void SetSavePath(string saveFolder, string localFileName)
    {

        _saveFolder = saveFolder;
        _localFileName = localFileName;
    }

    /// <summary>
    /// Recreates the folder if needed and overwrites the whole file with the current state.
    /// </summary>
    public void WriteChanges()
    {
        if (!Directory.Exists(_saveFolder))
            Directory.CreateDirectory(_saveFolder);

        File.WriteAllText(_localFileName, JsonMapper.ToJson(this));
    }
}
