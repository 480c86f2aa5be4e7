using System;
using System.IO;
using selvario.Properties;

/// <summary>
/// The settings of a sync run on the stand-ins, with the organisation's settings given as JSON,
/// and the decoding of what the run uploaded.
/// </summary>
internal static class Run
{
    public const string Key = "test-key";
    public const string Token = "0b6f0d5e-61c4-4a51-9d8c-2f3e4a5b6c7d";

    public static AppContext Context(string uploadUrl, string organisationJson)
    {
        string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(folder);
        File.WriteAllText(Path.Combine(folder, "organisation.json"), organisationJson);
        Settings settings = new Settings();
        settings["EngineIni"] = Engine.IniPath();
        settings["OrganisationSettings"] = Path.Combine(folder, "organisation.json");
        settings["Token"] = Token;
        settings["Key"] = Key;
        settings["UploadUrl"] = uploadUrl;
        settings["LogFile"] = Path.Combine(folder, "run.log");
        settings["SaveDebugFile"] = false;
        settings["DebugFolder"] = folder;
        settings["Currency"] = "CZK";
        settings["AccountLength"] = 3;
        settings["ZerosInMiddle"] = false;
        settings["Desk"] = "UCTARNA";
        return new AppContext(settings);
    }

    public static string Log(AppContext context)
    {
        return File.ReadAllText(Path.Combine(Path.GetDirectoryName(context.GetData().GetOrgID()), "run.log"));
    }

    /// <summary>
    /// The document that the upload's stand-in joined: base64, XTEA and gzip undone.
    /// </summary>
    public static string Document(Upload upload)
    {
        string joined = File.ReadAllText(Path.Combine(upload.Folder, Token + ".txt"));
        return GzipText.Decompress(XteaCipher.DecryptTextToTextByTextKey(joined, Key));
    }
}
