using System.Runtime.InteropServices;

// Native types of the game, opaque: Module reaches their fields through byte offsets, so each has
// only the size that its users need, for 64-bit pointers and handles. Those that only stand behind a
// pointer have no size of their own.

[StructLayout(LayoutKind.Sequential, Size = 2)]
internal struct D3DXFLOAT16 { }

[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct D3DXVECTOR2 { }

[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct D3DXVECTOR3 { }

[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct D3DXMATRIX { }

// Position at 0, texture coordinate at 16.
[StructLayout(LayoutKind.Sequential, Size = 24)]
internal struct TLVERTEX { }

// Vectors at 28 and 40.
[StructLayout(LayoutKind.Sequential, Size = 52)]
internal struct JIKI_DATA { }

// Vectors at 16, 28, 40 and 52.
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct KOUGEKI_DATA1 { }

// Format pointer at 0, mmio handle at 8, data chunk info at 16, RIFF chunk info at 36.
[StructLayout(LayoutKind.Sequential, Size = 56)]
internal struct CWaveSoundRead { }

// ckid at 0, cksize at 4, fccType at 8, dwDataOffset at 12, dwFlags at 16.
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct _MMCKINFO { }

// The 16 bytes of a PCM format: wFormatTag, nChannels, nSamplesPerSec, nAvgBytesPerSec,
// nBlockAlign, wBitsPerSample.
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct pcmwaveformat_tag { }

// A PCM format followed by cbSize at 16; cbSize extra bytes follow it.
[StructLayout(LayoutKind.Sequential, Size = 18)]
internal struct tWAVEFORMATEX { }

// hwnd at 0, message at 8, wParam at 16, lParam at 24, time at 32, pt at 36, lPrivate at 44.
[StructLayout(LayoutKind.Sequential, Size = 48)]
internal struct tagMSG { }

// style at 0, lpfnWndProc at 8, cbClsExtra at 16, cbWndExtra at 20, hInstance at 24, hIcon at 32,
// hCursor at 40, hbrBackground at 48, lpszMenuName at 56, lpszClassName at 64.
[StructLayout(LayoutKind.Sequential, Size = 72)]
internal struct tagWNDCLASSA { }

// SwapEffect at 24, hDeviceWindow at 32, Windowed at 40.
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct _D3DPRESENT_PARAMETERS_ { }

internal struct HWND__ { }
internal struct HMENU__ { }
internal struct HINSTANCE__ { }
internal struct HICON__ { }
internal struct HMMIO__ { }
internal struct _MMIOINFO { }
internal struct _iobuf { }
internal struct _GUID { }
internal struct tagPOINT { }
internal struct tagRECT { }
internal struct tagPALETTEENTRY { }
internal struct _D3DXIMAGE_INFO { }
internal struct IUnknown { }
internal struct IDirect3D9 { }
internal struct IDirect3DDevice9 { }
internal struct IDirect3DTexture9 { }
internal struct IDirectSound8 { }
internal struct ID3DXBuffer { }
internal struct ID3DXFont { }
internal struct ID3DXMesh { }
internal struct ID3DXSprite { }
