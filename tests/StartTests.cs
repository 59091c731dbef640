/*
 * Runs the program as a mono child process fed keystrokes on standard input, checks the message
 * trace it prints and its exit code, and loads bitmaps through LoadText.
 */
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

public unsafe class StartTests {
    static (int, string) Run(string keys) {
        var start = new ProcessStartInfo("mono", "\"" + typeof(Module).Assembly.Location + "\"") {
            UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true,
        };
        using (var process = Process.Start(start)) {
            process.StandardInput.Write(keys);
            // Closing input lets the child see the end of the keys; output is read to the end
            // before waiting, so a full pipe cannot stall the child.
            process.StandardInput.Close();
            string output = process.StandardOutput.ReadToEnd();
            Assert.True(process.WaitForExit(30000));
            return (process.ExitCode, output);
        }
    }

    [Fact]
    public void EscapeQuitsAndLeavesLaterKeysUnread() {
        var (code, output) = Run("ab\u001bcd");
        Assert.Equal(0, code);
        // Keys arrive as WM_KEYDOWN (256) with upper-case codes, 'a' as 65; Escape (27) ends the
        // run, so c and d are never reported.
        Assert.Equal("message 256 wParam 65 -> 0\nmessage 256 wParam 66 -> 0\nmessage 256 wParam 27 -> 0\n", output);
    }

    [Fact]
    public void ClosingTheWindowDestroysItAndQuits() {
        var (code, output) = Run("x");
        Assert.Equal(0, code);
        Assert.Equal("message 256 wParam 88 -> 0\nmessage 2 wParam 0 -> 0\nmessage 16 wParam 0 -> 0\n", output);
    }

    static string WriteBmp(int width, int height) {
        // Only a 54-byte header is written: the BM signature, width at 18, height at 22 and zeros
        // elsewhere.
        var bytes = new byte[54];
        bytes[0] = (byte)'B'; bytes[1] = (byte)'M';
        System.BitConverter.GetBytes(width).CopyTo(bytes, 18);
        System.BitConverter.GetBytes(height).CopyTo(bytes, 22);
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, bytes);
        return path;
    }

    static uint* Load(string path, int w, int h, uint key) {
        IDirect3DTexture9* texture = null;
        fixed (byte* name = Encoding.ASCII.GetBytes(path + "\0")) {
            Module.LoadText(&texture, (sbyte*)name, w, h, key);
        }
        return (uint*)texture;
    }

    [Fact]
    public void LoadTextOnTheStartDevice() {
        Assert.Equal(0, Module.InitD3D(null));
        uint* texture = Load(WriteBmp(5, -3), 0, 0, 0xFFFF00FF);
        // A height of -3 comes back as 3; words 2 to 6 of the texture hold width, height, 1, 1 and
        // the color key, and nonzero w and h override the file's size.
        Assert.Equal(new uint[] { 5, 3, 1, 1, 0xFFFF00FF }, new[] { texture[2], texture[3], texture[4], texture[5], texture[6] });
        texture = Load(WriteBmp(5, 3), 16, 8, 0);
        Assert.Equal(new uint[] { 16, 8 }, new[] { texture[2], texture[3] });
        Assert.True(Load(Path.Combine(Path.GetTempPath(), "missing.bmp"), 0, 0, 0) == null);
    }
}
