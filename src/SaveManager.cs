/*
 * Keeps one persistent instance that owns the config and game save files under Unity's persistent
 * data path, plus a few PlayerPrefs values. On Awake it makes sure both files exist, either by
 * copying them from the Android internal files directory or by writing fresh ones. It then loads
 * the config, the stage list and the game data in that order. The game file is AES-encrypted, and
 * the config stores a SHA-256 hex hash of those encrypted bytes. Load compares the two, and on a
 * mismatch or any read error it overwrites the file with the in-memory game data. SaveGame always
 * rewrites the config after the game file, so the stored hash follows each write.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System;
using UnityEngine;

/// <summary>
/// 保存用のデータを管理
///単体で見たらメモリがリークしそうなので、System.IO.FileStreamを適当に開かないようにする。
/// </summary>
[DisallowMultipleComponent]
public class SaveManager : MonoBehaviour
{

    public bool m_DebugMod;
    public bool showTopInterstitialAd;
    public bool isShowReview;

    // 音楽再生用のクラス 
    public SoundManager _soundManager;

    public bool canShowAd = true;

    #region const
    const string ConfigFile = "config.bin";
    const string GameFile = "game.bin";
    const string StageListFile = "stages";
    const string StageItemListFile = "stageItems";
    /// <summary>
    /// 保存時の暗号化に使われているもの
    /// </summary>
    const string AesIV = "AES_IV_PLACEHOLD";
    /// <summary>
    /// 保存時の暗号化に使われているもの
    /// </summary>
    const string AesKey = "AES_KEY_PLACEHLD";
    #endregion


    public ConfigData Config = new ConfigData();
    public GameData Game = new GameData();

    /// <summary>
    /// staeg名一覧
    /// </summary>
    public List<string> stageFileNames { get; private set; }

    /// <summary>
    /// Set by the first SaveManager to wake, and used by other classes to reach the save data and
    /// the sound manager.
    /// </summary>
    public static SaveManager Instance { get; private set; }

    /// <summary>
    /// Kept in PlayerPrefs rather than in the save files; reads as 0 when the key is absent.
    /// </summary>
    public int _gameClearCount
    {
        get { return PlayerPrefs.GetInt("GameClearCount", 0); }
        set { PlayerPrefs.SetInt("GameClearCount", value); }
    }
    /// <summary>
    /// Stored as the text from bool.ToString, "True" or "False", and parsed back; a missing key
    /// reads as true.
    /// </summary>
    public bool _isNeedReview
    {
        get { return Boolean.Parse(PlayerPrefs.GetString("IsNeedReview", "True")); }
        set { PlayerPrefs.SetString("IsNeedReview", value.ToString()); }
    }

    protected void Awake()
    {
        // A later SaveManager destroys its own GameObject, while the first one stays as Instance
        // across scene loads.
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
        }
        else
        {
            Instance = this;
        }
        DontDestroyOnLoad(this.gameObject);

        // ファイルの存在チェック
        CheckExistFile(ConfigFile, this.SaveConfig);
        CheckExistFile(GameFile, this.SaveGame);

        // ロード
        this.Load();
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public static string GetPath(string path)
    {
        return Application.persistentDataPath + "/" + path;
    }

    /// <summary>
    /// Does nothing when the file already exists. Otherwise a copy from the internal files
    /// directory is preferred, and act, which writes a fresh file, runs only when no such copy
    /// exists.
    /// </summary>
    protected void CheckExistFile(string path, Action act)
    {
        if (!File.Exists(GetPath(path)))
        {
            // ストレージにファイルがなかったら内部ストレージのファイルをコピー
            string origPath = GetInternalPath() + "/" + path;
            if (File.Exists(origPath))
            {
                File.Copy(origPath, Utility.GetPath(path));
            }
            else
            {
                // ファイルを生成します。
                act();
            }
        }
    }
    public static string GetHash(FileStream file)
    {
        // Rewinds before hashing and again afterwards, so a caller such as Load can read the same
        // stream from the start right after.
        file.Position = 0;
        byte[] checkSum = System.Security.Cryptography.SHA256.Create().ComputeHash(file);
        StringBuilder str = new StringBuilder();

        // Each byte becomes two lowercase hex digits, so the 32-byte digest gives a 64-character
        // string, which is compared as text with Config.HashFile.
        foreach (byte b in checkSum)
        {
            str.Append(b.ToString("x2"));
        }
        file.Position = 0;
        return str.ToString();
    }

    /// <summary>
    /// コンフィグデータを保存する
    /// </summary>
    public void SaveConfig()
    {
        // FileMode.Create truncates any earlier config. IsLoaded marks that Config now matches the
        // disk, which lets SaveGame skip reading it back.
        using (var file = new FileStream(GetPath(ConfigFile), FileMode.Create, FileAccess.ReadWrite))
        using (var w = new BinaryWriter(file))
        {
            //  コンフィグデータを保存
            Config.Save(w);
            Config.IsLoaded = true;
        }
    }

    /// <summary>
    /// ゲームデータデータを保存する
    /// </summary>
    public void SaveGame()
    {
        // Game is serialized into memory first, so the whole byte array can be encrypted in one
        // pass before the file is touched.
        using (var stream = new MemoryStream())
        using (var w = new BinaryWriter(stream))
        {
            Game.Save(w);
            using (var reader = new BinaryReader(stream))
            {
                // Writing left the position at the end, so it is reset before the bytes are read
                // back.
                reader.BaseStream.Position = 0;
                
                var bytes = reader.ReadBytes((int)reader.BaseStream.Length);
                var enByte = EnCrypt(bytes);
                using (var file = new FileStream(GetPath(GameFile), FileMode.Create, FileAccess.ReadWrite))
                {
                    file.Write(enByte, 0, enByte.Length);
                }
                // Reads the stored config once per session before only its hash is replaced and
                // written back.
                if (!Config.IsLoaded) {
                    this.LoadConfig();
                }

                // The file is reopened after the write has closed, so the hash covers exactly the
                // encrypted bytes on disk, which are what Load hashes later.
                using (var fs = new FileStream(GetPath(GameFile), FileMode.Open, FileAccess.Read))
                {
                    Config.HashFile = GetHash(fs);
                    SaveConfig();
                }                
            }
        }
    }

    private void LoadConfig()
    {
        try{
            using (var file = new FileStream(GetPath(ConfigFile), FileMode.Open, FileAccess.Read))
            using (var r = new BinaryReader(file))
            {
                Config.Load(r);
            }
        } catch(Exception e){
            // An unreadable config holds no hash, so it is written again from the game file on
            // disk; otherwise Load would take the saved game as broken and overwrite it.
            using (var fs = new FileStream(GetPath(GameFile), FileMode.Open, FileAccess.Read))
            {
                Config.HashFile = GetHash(fs);
            }
            SaveConfig();
        }
    }

    /// <summary>
    /// When the list file is missing, only an error is logged and stageFileNames keeps its previous
    /// value, which is null until first set.
    /// </summary>
    private void LoadStageData()
    {
        if (!FileLoad.CheckFileExist(StageListFile))
        {
            Debug.LogError("Stage list file is not exists!:stages");
            return;
        }
        stageFileNames = FileLoad.LoadFile(StageListFile);
    }

    /// <summary>
    ///  ロード
    /// </summary>
    public virtual void Load()
    {
        // コンフィグデータを読み込む
        this.LoadConfig();

        // ステージのデータを読み込む
        LoadStageData();

        // A hash mismatch throws with the message "retry". The catch rewrites the game file from
        // the current Game and loops once more to read it back. Any other failure also rewrites
        // the file but ends the loop. For example, an edited game.bin hashes differently from
        // Config.HashFile, so it is replaced and reread.
        bool retry = true;
        while (retry)
        {
            retry = false;
            try
            {
                // ゲームデータを読み込む
                using (var stream = new FileStream(GetPath(GameFile), FileMode.Open, FileAccess.Read))
                {
                    string hashCode = GetHash(stream);
                    // An empty stored hash, as SaveConfig writes before any game save, also counts
                    // as a mismatch.
                    if (string.IsNullOrEmpty(Config.HashFile) || Config.HashFile != hashCode)
                    {
                        Debug.LogError("File損壞");
                        throw new Exception("retry");
                    }
                    // GetHash left the position at 0, so this reads the encrypted file from its
                    // start.
                    byte[] buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    byte[] decryptFile = Decrypt(buffer);

                    using (var r = new BinaryReader(new MemoryStream(decryptFile)))
                    {
                        Game.Load(r);
                    }
                }
            }
            // メモ：ファイルが壊れていた場合には、さっき保存したデータで上書きする。
            catch (Exception e)
            {
                this.SaveGame();
                retry = e.Message.Equals("retry");
            }
        }
    }

    /// <summary>
    /// AES-128 in CBC mode with PKCS7 padding. The key and IV strings must each encode to 16 UTF-8
    /// bytes to fit the 128-bit sizes. Padding rounds up to the next multiple of 16, so 30 bytes
    /// become 32 and exactly 32 become 48.
    /// </summary>
    byte[] EnCrypt(byte[] org)
    {

        var aesObj = new RijndaelManaged();
        aesObj.BlockSize = 128;
        aesObj.KeySize = 128;
        aesObj.Padding = PaddingMode.PKCS7;
        aesObj.Mode = CipherMode.CBC;
        aesObj.Key = Encoding.UTF8.GetBytes(AesKey);
        aesObj.IV = Encoding.UTF8.GetBytes(AesIV);
        byte[] enBytes = null;
        using (var ms = new MemoryStream())
        using (var cryptStream = new CryptoStream(ms, aesObj.CreateEncryptor(), CryptoStreamMode.Write))
        {
            cryptStream.Write(org, 0, org.Length);
            // FlushFinalBlock writes the last padded block; reading ms before this would leave
            // that block out.
            cryptStream.FlushFinalBlock();
            enBytes = ms.ToArray();
        }
        return enBytes;
    }

    /// <summary>
    /// Must match EnCrypt's mode, padding, key and IV, or decryption throws and Load's catch
    /// rewrites the game file.
    /// </summary>
    byte[] Decrypt(byte[] org)
    {
        var aesObj = new RijndaelManaged();
        aesObj.BlockSize = 128;
        aesObj.KeySize = 128;
        aesObj.Padding = PaddingMode.PKCS7;
        aesObj.Mode = CipherMode.CBC;
        aesObj.Key = Encoding.UTF8.GetBytes(AesKey);
        aesObj.IV = Encoding.UTF8.GetBytes(AesIV);
        // Ciphertext is at least as long as the plaintext, so the buffer fits it. One Read may
        // return only part of the data, so reading goes on until the stream ends. Trailing bytes
        // stay zero, and Game.Load reads only the fields it needs.
        byte[] ret = new byte[org.Length];
        using (var ms = new MemoryStream(org))
        using (var cryptStream = new CryptoStream(ms, aesObj.CreateDecryptor(), CryptoStreamMode.Read))
        {
            cryptStream.ReadAtLeast(ret, ret.Length, false);
        }
        return ret;
    }

    /// <summary>
    /// Asks the running Android activity, through Unity's Java bridge, for its files directory and
    /// returns that directory's canonical path.
    /// </summary>
    public string GetInternalPath()
    {
        using (var unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
        using (var filesDir = currentActivity.Call<AndroidJavaObject>("getFilesDir"))
        {
            return filesDir.Call<string>("getCanonicalPath");
        }

    }

    /// <summary>
    /// どのバージョンの保存システムか
    /// </summary>
    [System.Serializable]
    public class ConfigData
    {
        public bool IsLoaded { get; set; }
        // 可変は劣化だが、プロパティに変えると構造体にしないとだめだが、何故か構造体にしたくない。
        /// <summary>
        /// ハッシュコード
        /// </summary>
        public string HashFile;

        private const int VersionCode = 1;
        /// <summary>
        /// アセットのバージョン
        /// </summary>
        public int Version = VersionCode;

        /// <summary>
        /// Writes the constant VersionCode, not the loaded Version, so each save stamps the current
        /// format version. A null hash is written as an empty string.
        /// </summary>
        public void Save(BinaryWriter w)
        {
            // データ保存
            w.Write(VersionCode);
            w.Write(HashFile ?? string.Empty);
        }

        /// <summary>
        /// Reads in the order Save writes: an Int32, then a length-prefixed string.
        /// </summary>
        public void Load(BinaryReader r)
        {
            Version = r.ReadInt32();
            HashFile = r.ReadString();
        }
    }

    /// <summary>
    /// 基本的なセーブデータ。
    /// </summary>
    [System.Serializable]
    public class GameData
    {
        // IDを生成するための値。ユニーク。
        public string Guid = string.Empty;
        // プレイヤーの名前
        public string Name = string.Empty;
        public bool IsHack = false;

        private int _Score = 0;
        /// <summary>
        /// 後のハッシュコードと一緒にファイルに出力される。
        /// </summary>
        public int Score
        {
            get { return _Score; }
            set { _Score = value; }
        }
        public string JsonStageData = string.Empty;

        public GameData()
        {
            // 初期化
            this.Score = 0;
        }
        /// <summary>
        /// The field order must match Load exactly. BinaryWriter prefixes each string with its
        /// length, so reordering or inserting fields makes older files read wrong values.
        /// </summary>
        public void Save(BinaryWriter w)
        {
            w.Write(Guid);
            w.Write(IsHack);
            w.Write(Score);
            w.Write(Name);
            w.Write(JsonStageData);
        }

        public void Load(BinaryReader r)
        {
            Guid = r.ReadString();
            IsHack = r.ReadBoolean();
            Score = r.ReadInt32();
            Name = r.ReadString();
            JsonStageData = r.ReadString();
        }
    }

}
