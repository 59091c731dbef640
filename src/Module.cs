/*
 * Declares native entry points for Win32 windows and messages, Direct3D 9 and D3DX, DirectSound,
 * the C runtime and the multimedia file functions, and adds small helpers around them. The vector
 * and matrix helpers write floats straight into D3DX structures at fixed byte offsets, and the
 * power helpers use repeated squaring. EnemyPatrol picks a new heading from open-direction flags
 * using rand, and WndFunc handles the window's messages. The wave reader runs in a fixed order:
 * construct clears the object, open reads the format chunk and then moves to the data chunk, read
 * takes bytes while counting down the chunk's remaining size, reset rewinds, and close or destruct
 * release the handle and the format block.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module {
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static short GetAsyncKeyState(int vKey);
[DllImport("msvcrt.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static int rand();
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixScaling(D3DXMATRIX* pOut, float sx, float sy, float sz);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixTranslation(D3DXMATRIX* pOut, float x, float y, float z);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXVECTOR3* D3DXVec3TransformCoord(D3DXVECTOR3* pOut, D3DXVECTOR3* pV, D3DXMATRIX* pM);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixRotationYawPitchRoll(D3DXMATRIX* pOut, float yaw, float pitch, float roll);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixMultiply(D3DXMATRIX* pOut, D3DXMATRIX* pM1, D3DXMATRIX* pM2);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixRotationY(D3DXMATRIX* pOut, float angle);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static int SetCursorPos(int x, int y);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int GetCursorPos(tagPOINT* lpPoint);
[DllImport("libm.so.6")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static double atan2(double y, double x);
[DllImport("libm.so.6")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static double sqrt(double x);
[DllImport("d3dx9_43.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int D3DXCreateTextureFromFileExA(IDirect3DDevice9* pDevice, sbyte* pSrcFile, uint width, uint height, uint mipLevels, uint usage, int format, int pool, uint filter, uint mipFilter, uint colorKey, _D3DXIMAGE_INFO* pSrcInfo, tagPALETTEENTRY* pPalette, IDirect3DTexture9** ppTexture);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int D3DXCreateFontA(IDirect3DDevice9* pDevice, int height, uint width, uint weight, uint mipLevels, int italic, uint charSet, uint outputPrecision, uint quality, uint pitchAndFamily, sbyte* pFaceName, ID3DXFont** ppFont);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe void* memset(void* dest, int value, uint count);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int fclose(_iobuf* stream);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint fread(void* buffer, uint size, uint count, _iobuf* stream);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int fseek(_iobuf* stream, int offset, int origin);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int MessageBoxA(HWND__* hWnd, sbyte* lpText, sbyte* lpCaption, uint uType);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe _iobuf* fopen(sbyte* filename, sbyte* mode);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int time(int* timer);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static void srand(uint seed);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static int ShowCursor(int bShow);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int D3DXCreateSprite(IDirect3DDevice9* pDevice, ID3DXSprite** ppSprite);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static void PostQuitMessage(int nExitCode);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixPerspectiveFovLH(D3DXMATRIX* pOut, float fovy, float aspect, float zn, float zf);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe D3DXMATRIX* D3DXMatrixLookAtLH(D3DXMATRIX* pOut, D3DXVECTOR3* pEye, D3DXVECTOR3* pAt, D3DXVECTOR3* pUp);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int DefWindowProcA(HWND__* hWnd, uint msg, uint wParam, int lParam);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static uint timeEndPeriod(uint uPeriod);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int DispatchMessageA(tagMSG* lpMsg);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int TranslateMessage(tagMSG* lpMsg);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int GetMessageA(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int PeekMessageA(tagMSG* lpMsg, HWND__* hWnd, uint wMsgFilterMin, uint wMsgFilterMax, uint wRemoveMsg);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int DirectSoundCreate8(_GUID* pcGuidDevice, IDirectSound8** ppDS8, IUnknown* pUnkOuter);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static uint timeBeginPeriod(uint uPeriod);
[DllImport("d3d9.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe IDirect3D9* Direct3DCreate9(uint sdkVersion);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int SetWindowPos(HWND__* hWnd, HWND__* hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int AdjustWindowRect(tagRECT* lpRect, uint dwStyle, int bMenu);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe HWND__* SetFocus(HWND__* hWnd);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int UpdateWindow(HWND__* hWnd);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int ShowWindow(HWND__* hWnd, int nCmdShow);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe HWND__* CreateWindowExA(uint dwExStyle, sbyte* lpClassName, sbyte* lpWindowName, uint dwStyle, int x, int y, int nWidth, int nHeight, HWND__* hWndParent, HMENU__* hMenu, HINSTANCE__* hInstance, void* lpParam);
[DllImport("user32.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe ushort RegisterClassA(tagWNDCLASSA* lpWndClass);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe void* GetStockObject(int index);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe HICON__* LoadCursorA(HINSTANCE__* hInstance, sbyte* lpCursorName);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe HICON__* LoadIconA(HINSTANCE__* hInstance, sbyte* lpIconName);
[DllImport("winmm.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint mmioAscend(HMMIO__* hmmio, _MMCKINFO* pmmcki, uint fuAscend);
[DllImport("msvcrt.dll", EntryPoint = "free")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe void delete(void* pointer);
[DllImport("msvcrt.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe void* memcpy(void* dest, void* src, uint count);
[DllImport("msvcrt.dll", EntryPoint = "malloc")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe void* @new(uint size);
[DllImport("winmm.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int mmioRead(HMMIO__* hmmio, sbyte* pch, int cch);
[DllImport("winmm.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint mmioDescend(HMMIO__* hmmio, _MMCKINFO* pmmcki, _MMCKINFO* pmmckiParent, uint fuDescend);
[DllImport("winmm.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint mmioClose(HMMIO__* hmmio, uint fuClose);
[DllImport("winmm.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe HMMIO__* mmioOpenA(sbyte* pszFileName, _MMIOINFO* pmmioinfo, uint fdwOpen);
[DllImport("winmm.dll")]
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int mmioSeek(HMMIO__* hmmio, int lOffset, int iOrigin);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint mmioSetInfo(HMMIO__* hmmio, _MMIOINFO* pmmioinfo, uint fuInfo);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint mmioAdvance(HMMIO__* hmmio, _MMIOINFO* pmmioinfo, uint fuAdvance);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe uint mmioGetInfo(HMMIO__* hmmio, _MMIOINFO* pmmioinfo, uint fuInfo);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int D3DXCreateTextureFromFileA(IDirect3DDevice9* pDevice, sbyte* pSrcFile, IDirect3DTexture9** ppTexture);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static unsafe int D3DXLoadMeshFromXA(sbyte* pFilename, uint options, IDirect3DDevice9* pDevice, ID3DXBuffer** ppAdjacency, ID3DXBuffer** ppMaterials, ID3DXBuffer** ppEffectInstances, uint* pNumMaterials, ID3DXMesh** ppMesh);
[MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
[SuppressUnmanagedCodeSecurity]
public extern static uint _WinMainCRTStartup();

/// <summary>
/// Both pow overloads with an int exponent go to the repeated-squaring helpers below instead of a
/// floating-point power function, so pow(2.0, 10) multiplies exactly rather than going through
/// logarithms.
/// </summary>
public static double pow(double _X, int _Y) {
    return PowerDouble(_X, _Y);
}

public static float pow(float _X, int _Y) {
    return PowerFloat(_X, _Y);
}

/// <summary>
/// These one-argument constructors write nothing and return the pointer as given, so whatever bytes
/// the memory already held stay in place. Callers that need zeros or known values must use the
/// overloads that take coordinates.
/// </summary>
public static unsafe D3DXVECTOR2* ConstructVector2(D3DXVECTOR2* vector) {
    return vector;
}

public static unsafe D3DXVECTOR3* ConstructVector3(D3DXVECTOR3* vector) {
    return vector;
}

public static unsafe D3DXMATRIX* ConstructMatrix(D3DXMATRIX* matrix) {
    return matrix;
}

/// <summary>
/// Copies the two raw bytes of a half-precision value with no conversion, and returns the target so
/// that calls can be chained.
/// </summary>
public static unsafe D3DXFLOAT16* AssignFloat16(D3DXFLOAT16* target, D3DXFLOAT16* source) {
    *((ushort*)(target)) = *((ushort*)(source));
    return target;
}

/// <summary>
/// Writes x at byte 0 and y at byte 4, which is the float layout that D3DX expects for a
/// two-component vector.
/// </summary>
public static unsafe D3DXVECTOR2* ConstructVector2(D3DXVECTOR2* vector, float x, float y) {
    *((float*)(vector)) = x;
    *((float*)((byte*)vector + 4)) = y;
    return vector;
}

/// <summary>
/// Writes x, y and z at bytes 0, 4 and 8, so for example (1, 2, 3) puts 1.0f, 2.0f and 3.0f in
/// three consecutive floats.
/// </summary>
public static unsafe D3DXVECTOR3* ConstructVector3(D3DXVECTOR3* vector, float x, float y, float z) {
    *((float*)(vector)) = x;
    *((float*)((byte*)vector + 4)) = y;
    *((float*)((byte*)vector + 8)) = z;
    return vector;
}

/// <summary>
/// Adds in place, component by component. If target and other are the same pointer, each component
/// doubles, because every component is read before it is written.
/// </summary>
public static unsafe D3DXVECTOR3* AddAssignVector3(D3DXVECTOR3* target, D3DXVECTOR3* other) {
    *((float*)(target)) = *((float*)(target)) + *((float*)(other));
    *((float*)((byte*)target + 4)) = *((float*)((byte*)target + 4)) + *((float*)((byte*)other + 4));
    *((float*)((byte*)target + 8)) = *((float*)((byte*)target + 8)) + *((float*)((byte*)other + 8));
    return target;
}

/// <summary>
/// The result pointer is the middle argument. All six sums are evaluated as call arguments before
/// ConstructVector3 writes, so result may be the same memory as left or right without spoiling the
/// answer.
/// </summary>
public static unsafe D3DXVECTOR3* AddVector3(D3DXVECTOR3* left, D3DXVECTOR3* result, D3DXVECTOR3* right) {
    ConstructVector3(result, *((float*)(left)) + *((float*)(right)), *((float*)((byte*)left + 4)) + *((float*)((byte*)right + 4)), *((float*)((byte*)left + 8)) + *((float*)((byte*)right + 8)));
    return result;
}

/// <summary>
/// Computes left minus right with the same argument order and aliasing rule as AddVector3, so
/// (5,5,5) minus (1,2,3) gives (4,3,2).
/// </summary>
public static unsafe D3DXVECTOR3* SubtractVector3(D3DXVECTOR3* left, D3DXVECTOR3* result, D3DXVECTOR3* right) {
    ConstructVector3(result, *((float*)(left)) - *((float*)(right)), *((float*)((byte*)left + 4)) - *((float*)((byte*)right + 4)), *((float*)((byte*)left + 8)) - *((float*)((byte*)right + 8)));
    return result;
}

/// <summary>
/// Multiplies by one reciprocal instead of dividing three times. For example, (2,4,6) with divisor
/// 2 gives inverse 0.5 and then (1,2,3). A divisor of 0 gives an infinite inverse, so nonzero
/// components become infinities and zero components become NaN.
/// </summary>
public static unsafe D3DXVECTOR3* DivideVector3(D3DXVECTOR3* vector, D3DXVECTOR3* result, float divisor) {
    float inverse = 1.0f / divisor;
    ConstructVector3(result, *((float*)(vector)) * inverse, *((float*)((byte*)vector + 4)) * inverse, *((float*)((byte*)vector + 8)) * inverse);
    return result;
}

/// <summary>
/// Runs the no-op constructors on the vector at byte 0 and the two-float vector at byte 16, so no
/// field of the vertex is set.
/// </summary>
public static unsafe TLVERTEX* ConstructVertex(TLVERTEX* vertex) {
    ConstructVector3(((D3DXVECTOR3*)(vertex)));
    ConstructVector2(((D3DXVECTOR2*)((byte*)vertex + 16)));
    return vertex;
}

/// <summary>
/// Squares the base once for each exponent bit and multiplies it into the result where a bit is
/// set. For 3^5, with exponent 101 in binary, the result becomes 3, the base becomes 9 and then 81,
/// and 3*81 = 243. An exponent of 0 leaves the loop at once with 1.0.
/// </summary>
public static double PowerDouble(double _X, int _Y) {
    uint exponent;
    if (_Y >= 0) {
        exponent = ((uint)(_Y));
    }
    else {
        // For int.MinValue the negation wraps back to int.MinValue, and its uint cast is
        // 2147483648, which is still the correct magnitude.
        exponent = ((uint)(-_Y));
    }
    double result = 1.0;
    // The break comes before the squaring, so the base is never squared past the last bit it
    // needs. This avoids one extra multiply that could overflow to infinity.
    while (true) {
        if ((exponent & 1) != 0) {
            result = result * _X;
        }
        exponent = exponent >> 1;
        if (exponent == 0) {
            break;
        }
        _X = _X * _X;
    }
    // A negative exponent reuses the positive result and inverts it. For example, 2^-3 computes 8
    // and returns 0.125, and a base of 0 returns positive infinity.
    if (_Y < 0) {
        return 1.0 / result;
    }
    return result;
}

/// <summary>
/// Same repeated-squaring algorithm as PowerDouble, but every product is rounded to float
/// precision.
/// </summary>
public static float PowerFloat(float _X, int _Y) {
    uint exponent;
    if (_Y >= 0) {
        exponent = ((uint)(_Y));
    }
    else {
        exponent = ((uint)(-_Y));
    }
    float result = 1.0f;
    while (true) {
        if ((exponent & 1) != 0) {
            result = result * _X;
        }
        exponent = exponent >> 1;
        if (exponent == 0) {
            break;
        }
        _X = _X * _X;
    }
    if (_Y < 0) {
        return 1.0f / result;
    }
    return result;
}

/// <summary>
/// The casts to double make the call bind to the native double atan2 and not to the float overload
/// below. Because that float overload calls back into this method, dropping the casts would make
/// the two call each other forever.
/// </summary>
public static float atan2f(float _Y, float _X) {
    return ((float)(atan2(((double)(_Y)), ((double)(_X)))));
}

/// <summary>
/// Widens to double for the native sqrt and narrows the answer back to float. The casts choose the
/// extern for the same reason as in atan2f.
/// </summary>
public static float sqrtf(float _X) {
    return ((float)(sqrt(((double)(_X)))));
}

/// <summary>
/// Works in int through PowerInt and only converts the finished int result to double.
/// </summary>
public static double pow(int _X, int _Y) {
    return PowerInt(_X, _Y);
}

/// <summary>
/// Float-typed entry point that forwards to atan2f, so a float call such as atan2(1f, 1f) stays in
/// float and returns about 0.785.
/// </summary>
public static float atan2(float _Y, float _X) {
    return atan2f(_Y, _X);
}

public static float sqrt(float _X) {
    return sqrtf(_X);
}

/// <summary>
/// Each flag pair (dirN, RotN) appears to mark an open direction and its angle. The checks run one
/// after another with no else, so a later match overwrites the angle from an earlier one. The same
/// chosen angle is written to both *RotY and *MoveRot. If no block matches, for example when every
/// flag is 0, both outputs keep their old values.
/// </summary>
public static unsafe void EnemyPatrol(float* RotY, float* MoveRot, float* Dis, int dir1, int Rot1, int dir2, int Rot2, int dir3, int Rot3, int dir4, int Rot4) {
    if (dir4 == 1) {
        if (dir1 == 0) {
            if (dir2 == 0) {
                if (dir3 == 0) {
                    *RotY = ((float)(Rot4));
                    *MoveRot = ((float)(Rot4));
                }
            }
        }
    }
    // dir1 alone sets Rot1 only when dir4 is 0 or 1. With any other dir4 value, neither this block
    // nor the next one matches.
    if (dir4 == 1) {
        if (dir1 == 1) {
            if (dir2 == 0) {
                if (dir3 == 0) {
                    *RotY = ((float)(Rot1));
                    *MoveRot = ((float)(Rot1));
                }
            }
        }
    }
    if (dir4 == 0) {
        if (dir1 == 1) {
            if (dir2 == 0) {
                if (dir3 == 0) {
                    *RotY = ((float)(Rot1));
                    *MoveRot = ((float)(Rot1));
                }
            }
        }
    }
    // A single open direction takes its angle directly: dir2 alone gives Rot2 and dir3 alone gives
    // Rot3, whatever dir4 holds.
    if (dir1 == 0) {
        if (dir3 == 0) {
            if (dir2 == 1) {
                *RotY = ((float)(Rot2));
                *MoveRot = ((float)(Rot2));
            }
        }
    }
    if (dir1 == 0) {
        if (dir2 == 0) {
            if (dir3 == 1) {
                *RotY = ((float)(Rot3));
                *MoveRot = ((float)(Rot3));
            }
        }
    }
    // With dir2 and dir3 set and dir1 clear, rand()%2+1 is 1 or 2, so each angle has about an even
    // chance. The inner flag checks are always true here because the outer conditions already
    // hold.
    if (dir1 == 0) {
        if (dir2 == 1) {
            if (dir3 == 1) {
                int choice = rand() % 2 + 1;
                switch (choice) {
                case 1:
                    {
                        if (dir2 == 1) {
                            *RotY = ((float)(Rot2));
                            *MoveRot = ((float)(Rot2));
                        }
                    }
                    break;
                case 2:
                    {
                        if (dir3 == 1) {
                            *RotY = ((float)(Rot3));
                            *MoveRot = ((float)(Rot3));
                        }
                    }
                    break;
                }
            }
        }
    }
    // This block does not look at dir3, so it also runs when all three flags are set. Its pick is
    // then overwritten by the three-way choice at the end.
    if (dir1 == 1) {
        if (dir2 == 1) {
            int choice = rand() % 2 + 1;
            switch (choice) {
            case 1:
                {
                    if (dir1 == 1) {
                        *RotY = ((float)(Rot1));
                        *MoveRot = ((float)(Rot1));
                    }
                }
                break;
            case 2:
                {
                    if (dir2 == 1) {
                        *RotY = ((float)(Rot2));
                        *MoveRot = ((float)(Rot2));
                    }
                }
                break;
            }
        }
    }
    // Example: with dir1=1, dir2=0, dir3=1 and dir4=0, the earlier block sets Rot1, and then this
    // block keeps Rot1 on choice 1 or switches to Rot3 on choice 2.
    if (dir1 == 1) {
        if (dir3 == 1) {
            int choice = rand() % 2 + 1;
            switch (choice) {
            case 1:
                {
                    if (dir1 == 1) {
                        *RotY = ((float)(Rot1));
                        *MoveRot = ((float)(Rot1));
                    }
                }
                break;
            case 2:
                {
                    if (dir3 == 1) {
                        *RotY = ((float)(Rot3));
                        *MoveRot = ((float)(Rot3));
                    }
                }
                break;
            }
        }
    }
    // When all three flags are set, rand is called three times, in this block and the two before
    // it. Only this last draw decides the heading, picking 1, 2 or 3 from rand()%3+1.
    if (dir1 == 1) {
        if (dir2 == 1) {
            if (dir3 == 1) {
                int choice = rand() % 3 + 1;
                switch (choice) {
                case 1:
                    {
                        if (dir1 == 1) {
                            *RotY = ((float)(Rot1));
                            *MoveRot = ((float)(Rot1));
                        }
                    }
                    break;
                case 2:
                    {
                        if (dir2 == 1) {
                            *RotY = ((float)(Rot2));
                            *MoveRot = ((float)(Rot2));
                        }
                    }
                    break;
                case 3:
                    {
                        if (dir3 == 1) {
                            *RotY = ((float)(Rot3));
                            *MoveRot = ((float)(Rot3));
                        }
                    }
                    break;
                }
            }
        }
    }
}

/// <summary>
/// Integer form of the same repeated-squaring loop, for example 2^10 = 1024. Products are held in
/// int, so large powers do not fit.
/// </summary>
public static int PowerInt(int _X, int _Y) {
    uint exponent;
    if (_Y >= 0) {
        exponent = ((uint)(_Y));
    }
    else {
        exponent = ((uint)(-_Y));
    }
    int result = 1;
    while (true) {
        if ((exponent & 1) != 0) {
            result = result * _X;
        }
        exponent = exponent >> 1;
        if (exponent == 0) {
            break;
        }
        _X = _X * _X;
    }
    // A negative exponent divides 1 by the positive power using integer division. A base of 0 then
    // divides by zero and throws DivideByZeroException.
    if (_Y < 0) {
        return 1 / result;
    }
    return result;
}

/// <summary>
/// A width or height of 0 is replaced by -1, which becomes 4294967295 (all bits set) after the uint
/// cast. The texture is created on the static lpD3DDevice, so that field is read when this method
/// is called.
/// </summary>
public static unsafe void LoadText(IDirect3DTexture9** lpTex, sbyte* fname, int W, int H, uint Color) {
    if (W == 0) {
        W = -1;
    }
    if (H == 0) {
        H = -1;
    }
    // The HRESULT from D3DXCreateTextureFromFileExA is discarded, so callers can only learn the
    // outcome by checking *lpTex.
    D3DXCreateTextureFromFileExA(lpD3DDevice, fname, ((uint)(W)), ((uint)(H)), 1, 0, 0, 1, 1, uint.MaxValue, Color, null, null, lpTex);
}

/// <summary>
/// Treats the matrix as 16 row-major floats. It zeroes the twelve off-diagonal entries, then writes
/// 1 at bytes 60, 40, 20 and 0, which are float indices 15, 10, 5 and 0 on the diagonal.
/// </summary>
public static unsafe D3DXMATRIX* D3DXMatrixIdentity(D3DXMATRIX* pOut) {
    *((float*)((byte*)pOut + 56)) = 0;
    *((float*)((byte*)pOut + 52)) = 0;
    *((float*)((byte*)pOut + 48)) = 0;
    *((float*)((byte*)pOut + 44)) = 0;
    *((float*)((byte*)pOut + 36)) = 0;
    *((float*)((byte*)pOut + 32)) = 0;
    *((float*)((byte*)pOut + 28)) = 0;
    *((float*)((byte*)pOut + 24)) = 0;
    *((float*)((byte*)pOut + 16)) = 0;
    *((float*)((byte*)pOut + 12)) = 0;
    *((float*)((byte*)pOut + 8)) = 0;
    *((float*)((byte*)pOut + 4)) = 0;
    *((float*)((byte*)pOut + 60)) = 1;
    *((float*)((byte*)pOut + 40)) = 1;
    *((float*)((byte*)pOut + 20)) = 1;
    *((float*)(pOut)) = 1;
    return pOut;
}

/// <summary>
/// Calls the no-op vector constructor on the vectors at bytes 28 and 40, so the structure's
/// contents are left as they were.
/// </summary>
public static unsafe JIKI_DATA* ConstructJikiData(JIKI_DATA* data) {
    ConstructVector3(((D3DXVECTOR3*)((byte*)data + 28)));
    ConstructVector3(((D3DXVECTOR3*)((byte*)data + 40)));
    return data;
}

/// <summary>
/// Same pattern for the four vectors at bytes 16, 28, 40 and 52. No field is written.
/// </summary>
public static unsafe KOUGEKI_DATA1* ConstructKougekiData(KOUGEKI_DATA1* data) {
    ConstructVector3(((D3DXVECTOR3*)((byte*)data + 16)));
    ConstructVector3(((D3DXVECTOR3*)((byte*)data + 28)));
    ConstructVector3(((D3DXVECTOR3*)((byte*)data + 40)));
    ConstructVector3(((D3DXVECTOR3*)((byte*)data + 52)));
    return data;
}

/// <summary>
/// Window procedure: the two handled cases return 0 themselves, and every other message is passed
/// to DefWindowProcA with its arguments unchanged.
/// </summary>
public static unsafe int WndFunc(HWND__* hwnd, uint msg, uint wParam, int lParam) {
    int result;
    switch (msg) {
    // Message 2 posts a quit message with exit code 0, which makes the message loop's GetMessageA
    // return 0.
    case 2:
        {
            PostQuitMessage(0);
            result = 0;
        }
        break;
    // Message 256 posts a quit message only when wParam is 27. Any other wParam is still reported
    // as handled with 0 and is not passed to the default procedure.
    case 256:
        {
            if (wParam == 27) {
                PostQuitMessage(0);
            }
            result = 0;
        }
        break;
    default:
        {
            result = DefWindowProcA(hwnd, msg, wParam, lParam);
        }
        break;
    }
    return result;
}

/// <summary>
/// Descends into the RIFF form, checks that it is a WAVE form, and reads its 'fmt ' chunk into a block
/// from new: the 16 bytes of a PCM format, then cbSize (0 for PCM) and the extra bytes of any other
/// format tag. On failure *ppwfxInfo is null and nothing is left allocated.
/// </summary>
public static unsafe int ReadMMIO(HMMIO__* hmmio, _MMCKINFO* pckInRIFF, tWAVEFORMATEX** ppwfxInfo) {
    // ckIn is filled in by mmioDescend apart from its id, which is set before the search.
    // pcmWaveFormat receives exactly the 16 bytes read below.
    _MMCKINFO ckIn;
    pcmwaveformat_tag pcmWaveFormat;
    // Starts at 0 so that a PCM format skips the second read and is stored in an 18-byte block.
    ushort cbExtraBytes = 0;
    *ppwfxInfo = null;
    // *ppwfxInfo has already been set to null, so every early return below leaves it null and
    // nothing to free. With no parent and flags 0, the descent enters the chunk at the current
    // file position.
    if (0 != mmioDescend(hmmio, pckInRIFF, null, 0)) {
        return -2147467259;
    }
    // The chunk id is at byte 0 of _MMCKINFO and the form type at byte 8: 'RIFF' and 'WAVE'.
    if (*((int*)pckInRIFF) != 1179011410 || *((int*)((byte*)pckInRIFF + 8)) != 1163280727) {
        return -2147467259;
    }
    *((int*)&ckIn) = 544501094;
    // Searches for the 'fmt ' chunk under the RIFF chunk. It fails when that chunk is missing or
    // when its size at byte 4 is under the 16 bytes read next.
    if (0 != mmioDescend(hmmio, &ckIn, pckInRIFF, 16) || *((uint*)((byte*)&ckIn + 4)) < 16) {
        return -2147467259;
    }
    if (mmioRead(hmmio, ((sbyte*)&pcmWaveFormat), 16) != 16) {
        return -2147467259;
    }
    // Format tag 1 is PCM. Any other tag is followed by the count of its extra bytes.
    if (*((ushort*)&pcmWaveFormat) != 1 && mmioRead(hmmio, ((sbyte*)&cbExtraBytes), 2) != 2) {
        return -2147467259;
    }
    *ppwfxInfo = ((tWAVEFORMATEX*)@new(18 + ((uint)(cbExtraBytes))));
    // Layout of the new block: the 16 format bytes first, then cbSize at byte 16, then the extra
    // bytes from byte 18. For example, cbExtraBytes of 32 allocates 50 bytes.
    memcpy(*ppwfxInfo, &pcmWaveFormat, 16);
    *((ushort*)((byte*)*ppwfxInfo + 16)) = cbExtraBytes;
    // Ascending leaves the file positioned after the format chunk. If either the extra-byte read
    // or the ascent fails, the block is freed and nulled, so the caller never holds a half-filled
    // format.
    if ((cbExtraBytes != 0 && mmioRead(hmmio, ((sbyte*)*ppwfxInfo + 18), cbExtraBytes) != cbExtraBytes) || 0 != mmioAscend(hmmio, &ckIn, 0)) {
        delete(*ppwfxInfo);
        *ppwfxInfo = null;
        return -2147467259;
    }
    return 0;
}

/// <summary>
/// Reads at most what is left of the data chunk that pckIn describes and takes the count read off
/// its size at byte 4.
/// </summary>
public static unsafe int WaveReadFile(HMMIO__* hmmio, uint nSizeToRead, byte* pbData, _MMCKINFO* pckIn, uint* pnSizeRead) {
    *pnSizeRead = 0;
    // Clamps the request to the remaining size stored at byte 4 of the chunk info. For example,
    // asking for 4096 bytes with 1000 left reads 1000, and later calls read 0.
    uint cbDataIn = nSizeToRead;
    if (cbDataIn > *((uint*)((byte*)pckIn + 4))) {
        cbDataIn = *((uint*)((byte*)pckIn + 4));
    }
    int cbRead = mmioRead(hmmio, ((sbyte*)pbData), ((int)(cbDataIn)));
    // mmioRead returns -1 on error. In that case the remaining size and *pnSizeRead are left as
    // they were before the read.
    if (cbRead == -1) {
        return -2147467259;
    }
    *((uint*)((byte*)pckIn + 4)) -= ((uint)(cbRead));
    *pnSizeRead = ((uint)(cbRead));
    return 0;
}

/// <summary>
/// On success the open handle goes to *phmmioIn and the caller owns it. On failure the handle is
/// closed here and *phmmioIn is not written.
/// </summary>
public static unsafe int WaveOpenFile(sbyte* strFileName, HMMIO__** phmmioIn, tWAVEFORMATEX** ppwfxInfo, _MMCKINFO* pckInRIFF) {
    HMMIO__* hmmio = mmioOpenA(strFileName, null, 65536);
    int result;
    // If the file cannot be opened, ReadMMIO never runs, so *ppwfxInfo is not written on this
    // path.
    if (hmmio == null) {
        result = -2147467259;
    }
    else {
        int hr = ReadMMIO(hmmio, pckInRIFF, ppwfxInfo);
        if (hr < 0) {
            mmioClose(hmmio, 0);
            result = hr;
        }
        else {
            *phmmioIn = hmmio;
            result = 0;
        }
    }
    return result;
}

public static unsafe int WaveStartDataRead(HMMIO__** phmmioIn, _MMCKINFO* pckIn, _MMCKINFO* pckInRIFF) {
    int result;
    // Byte 12 of the RIFF chunk info holds the offset of its data, so adding 4 skips the form type
    // and seeks from the start of the file to the first subchunk. This is what lets the method be
    // called again to rewind.
    if (-1 == mmioSeek(*phmmioIn, *((int*)((byte*)pckInRIFF + 12)) + 4, 0)) {
        result = -2147467259;
    }
    else {
        *((int*)pckIn) = 1635017060;
        // Searches under the RIFF chunk for the data chunk, whose id was set just before. A
        // successful descent refills pckIn, including the full size at byte 4 that WaveReadFile
        // counts down.
        if (0 != mmioDescend(*phmmioIn, pckIn, pckInRIFF, 16)) {
            result = -2147467259;
        }
        else {
            result = 0;
        }
    }
    return result;
}

/// <summary>
/// The format pointer at offset 0 and the handle at offset 8 are cleared, so Close and Destruct
/// are safe before WaveSoundReadOpen runs or when it fails.
/// </summary>
public static unsafe CWaveSoundRead* WaveSoundReadConstruct(CWaveSoundRead* wave) {
    *((void**)(wave)) = null;
    *((HMMIO__**)((byte*)wave + 8)) = null;
    return wave;
}

public static unsafe void WaveSoundReadDestruct(CWaveSoundRead* wave) {
    WaveSoundReadClose(wave);
    if (null != *((void**)(wave))) {
        delete(*((void**)(wave)));
        *((void**)(wave)) = null;
    }
}

/// <summary>
/// Layout of the wave object: format pointer at 0, mmio handle at 8, data chunk info at 16, and RIFF
/// chunk info at 36. Reopening closes the previous file and frees the previous format block first.
/// </summary>
public static unsafe int WaveSoundReadOpen(CWaveSoundRead* wave, sbyte* strFilename) {
    // A failed open still leaves the format pointer null: it was nulled here, and ReadMMIO nulls
    // it again before any failure.
    WaveSoundReadClose(wave);
    if (null != *((void**)(wave))) {
        delete(*((void**)(wave)));
        *((void**)(wave)) = null;
    }
    // The handle goes to offset 8, the format block to offset 0 and the RIFF chunk info to offset
    // 36 of the wave object.
    int hr = WaveOpenFile(strFilename, ((HMMIO__**)((byte*)wave + 8)), ((tWAVEFORMATEX**)(wave)), ((_MMCKINFO*)((byte*)wave + 36)));
    int result;
    if (hr < 0) {
        result = hr;
    }
    else {
        // Moves to the start of the data chunk. If this fails, the handle and format stay set and
        // the failure is returned, so Close or Destruct is still needed.
        result = WaveSoundReadReset(wave);
    }
    return result;
}

/// <summary>
/// Seeks back and descends to the data chunk again, which resets the remaining size at offset 20 to
/// the whole chunk. For example, after 1000 of 1000 bytes have been read, it is 1000 again.
/// </summary>
public static unsafe int WaveSoundReadReset(CWaveSoundRead* wave) {
    return WaveStartDataRead(((HMMIO__**)((byte*)wave + 8)), ((_MMCKINFO*)((byte*)wave + 16)), ((_MMCKINFO*)((byte*)wave + 36)));
}

/// <summary>
/// Each call lowers the remaining size at offset 20 by the number of bytes read. *pnSizeRead is 0
/// once the data chunk is used up.
/// </summary>
public static unsafe int WaveSoundReadRead(CWaveSoundRead* wave, uint nSizeToRead, byte* pbData, uint* pnSizeRead) {
    return WaveReadFile(*((HMMIO__**)((byte*)wave + 8)), nSizeToRead, pbData, ((_MMCKINFO*)((byte*)wave + 16)), pnSizeRead);
}

/// <summary>
/// Always reports success whatever mmioClose returns. The handle is cleared so that it is not
/// closed twice.
/// </summary>
public static unsafe int WaveSoundReadClose(CWaveSoundRead* wave) {
    // The handle at offset 8 is passed to mmioClose even when it is already null, for example
    // after construct or after an earlier close.
    mmioClose(*((HMMIO__**)((byte*)wave + 8)), 0);
    *((HMMIO__**)((byte*)wave + 8)) = null;
    return 0;
}
}
