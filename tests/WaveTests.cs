/*
 * Writes small RIFF files and drives the CWaveSoundRead functions over them: Construct then Open,
 * Read calls that move through the data chunk, Reset, Close and Destruct, reading the format
 * pointer at offset 0 and the mmio handle at 8.
 */
using System.IO;
using System.Text;
using Xunit;

public unsafe class WaveTests {
    static string WriteRiff(string form, short formatTag, byte[] extra) {
        var stream = new MemoryStream();
        var w = new BinaryWriter(stream, Encoding.ASCII);
        w.Write("RIFF".ToCharArray()); w.Write(0); w.Write(form.ToCharArray());
        w.Write("fmt ".ToCharArray()); w.Write(extra == null ? 16 : 18 + extra.Length);
        w.Write(formatTag); w.Write((short)1); w.Write(8000); w.Write(16000); w.Write((short)2); w.Write((short)16);
        if (extra != null) { w.Write((short)extra.Length); w.Write(extra); }
        // An odd-sized chunk and its pad byte stand between the format and the data.
        w.Write("junk".ToCharArray()); w.Write(3); w.Write(new byte[] { 9, 9, 9, 0 });
        w.Write("data".ToCharArray()); w.Write(6); w.Write(new byte[] { 1, 2, 3, 4, 5, 6 });
        w.Write("tail".ToCharArray()); w.Write(2); w.Write(new byte[] { 7, 8 });
        // The RIFF size is patched last: the file length minus the 8 bytes of the RIFF id and its
        // size field.
        stream.Position = 4; w.Write((int)stream.Length - 8);
        string path = Path.GetTempFileName();
        File.WriteAllBytes(path, stream.ToArray());
        return path;
    }

    static int Open(CWaveSoundRead* wave, string path) {
        Module.WaveSoundReadConstruct(wave);
        fixed (byte* name = Encoding.ASCII.GetBytes(path + "\0")) {
            return Module.WaveSoundReadOpen(wave, (sbyte*)name);
        }
    }

    static byte[] Read(CWaveSoundRead* wave, uint size) {
        byte* buffer = stackalloc byte[8];
        // read starts at 99 so an unchanged count would show; size must stay within the 8-byte
        // buffer.
        uint read = 99;
        Assert.Equal(0, Module.WaveSoundReadRead(wave, size, buffer, &read));
        var bytes = new byte[read];
        for (int i = 0; i < read; i++) bytes[i] = buffer[i];
        return bytes;
    }

    [Fact]
    public void ReadsFormatAndDataChunkInPiecesThenResets() {
        CWaveSoundRead wave;
        Assert.Equal(0, Open(&wave, WriteRiff("WAVE", 1, null)));
        byte* format = *(byte**)&wave;
        Assert.Equal(1, *(short*)format);
        Assert.Equal(1, *(short*)(format + 2));
        Assert.Equal(8000, *(int*)(format + 4));
        Assert.Equal(16000, *(int*)(format + 8));
        Assert.Equal(2, *(short*)(format + 12));
        Assert.Equal(16, *(short*)(format + 14));
        // A PCM tag gets cbSize 0 at 16 although the file's format chunk holds only 16 bytes.
        Assert.Equal(0, *(short*)(format + 16));
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, Read(&wave, 4));
        Assert.Equal(new byte[] { 5, 6 }, Read(&wave, 4));
        // Reading 4 and then 2 bytes uses up the 6-byte data chunk, so further reads give 0 bytes,
        // and Reset returns to its start.
        Assert.Empty(Read(&wave, 4));
        Assert.Equal(0, Module.WaveSoundReadReset(&wave));
        Assert.Equal(new byte[] { 1, 2, 3 }, Read(&wave, 3));
        Assert.Equal(0, Module.WaveSoundReadClose(&wave));
        Module.WaveSoundReadDestruct(&wave);
        Assert.True(*(void**)&wave == null);
    }

    [Fact]
    public void OtherFormatTagKeepsItsExtraBytes() {
        CWaveSoundRead wave;
        Assert.Equal(0, Open(&wave, WriteRiff("WAVE", 2, new byte[] { 0xAB, 0xCD })));
        byte* format = *(byte**)&wave;
        Assert.Equal(2, *(short*)format);
        Assert.Equal(2, *(short*)(format + 16));
        Assert.Equal(0xCDAB, *(ushort*)(format + 18));
        // Asking for 8 bytes yields only the 6 of the data chunk; the tail chunk after it is not
        // read.
        Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6 }, Read(&wave, 8));
        Module.WaveSoundReadDestruct(&wave);
    }

    [Fact]
    public void MissingFileAndNonWaveFormFail() {
        CWaveSoundRead other;
        Assert.Equal(0, Open(&other, WriteRiff("WAVE", 1, null)));
        HMMIO__* otherHandle = *(HMMIO__**)((byte*)&other + 8);
        // The two failures are a file that does not exist and a RIFF whose form is AVI rather than
        // WAVE.
        foreach (string path in new[] { Path.Combine(Path.GetTempPath(), "missing.wav"), WriteRiff("AVI ", 1, null) }) {
            // The reader is built over bytes that still hold another reader's open handle.
            CWaveSoundRead wave = other;
            Assert.True(Open(&wave, path) < 0);
            // Each failure returns a negative result and leaves the format pointer null.
            Assert.True(*(void**)&wave == null);
            Module.WaveSoundReadDestruct(&wave);
        }
        // The handle copied into the failed readers still closes with 0 afterwards, so their Open
        // and Destruct calls left it open.
        Assert.Equal(0u, Module.mmioClose(otherHandle, 0));
    }
}
