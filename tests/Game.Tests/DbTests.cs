using System.IO;
using db;
using Xunit;

public class DbTests
{
    [Fact]
    public void SettingsSavedAreReadBackFromTheFile()
    {
        string dir = Path.Combine(Path.GetTempPath(), "dbtests-" + System.Guid.NewGuid().ToString("N"));
        System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", dir);
        try
        {
            UnityDBCS dbcs = UnityDBCS.GetInstance();
            SettingTable saved = dbcs.GetSetingTable();
            saved.ID = 10086;
            saved.Sound = false;
            saved.MusicVolum = 0.25f;
            saved.bg = "bg2";
            dbcs.OnSaveSettingTable();
            Assert.True(File.Exists(Path.Combine(dir, "db17.t_setting.json")));

            // 关库再开：读回的是文件里的行，不是缓存的对象
            saved.bg = "changed";
            dbcs.OnCloseLocalDB();
            dbcs.QuerySettingTable(10086UL);

            SettingTable read = dbcs.GetSetingTable();
            Assert.NotSame(saved, read);
            Assert.Equal(10086UL, read.ID);
            Assert.False(read.Sound);
            Assert.Equal(0.25f, read.MusicVolum);
            Assert.Equal("bg2", read.bg);
        }
        finally
        {
            UnityDBCS.GetInstance().OnCloseLocalDB();
            System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_PATH", null);
            Directory.Delete(dir, true);
        }
    }
}
