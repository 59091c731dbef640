using System.Runtime.InteropServices;

internal unsafe delegate int WNDPROC(HWND__* hwnd, uint msg, uint wParam, int lParam);

internal partial class Module {
public static unsafe IDirect3DDevice9* lpD3DDevice;

// The window class holds a native pointer to this delegate, so it is kept alive here.
static readonly unsafe WNDPROC wndProc = WndFunc;

/// <summary>
/// WinMain: registers the window class of WndFunc, shows its window, creates the Direct3D device for
/// it and dispatches messages until WM_QUIT, whose wParam is the exit code.
/// </summary>
public static unsafe int Main() {
    sbyte* name = ((sbyte*)Marshal.StringToHGlobalAnsi("Program"));
    // tagWNDCLASSA: lpfnWndProc at 8, lpszClassName at 64.
    tagWNDCLASSA wc = default;
    *((void**)((byte*)&wc + 8)) = ((void*)Marshal.GetFunctionPointerForDelegate(wndProc));
    *((sbyte**)((byte*)&wc + 64)) = name;
    RegisterClassA(&wc);
    // WS_OVERLAPPEDWINDOW.
    HWND__* hWnd = CreateWindowExA(0, name, name, 13565952, 0, 0, 640, 480, null, null, null, null);
    ShowWindow(hWnd, 1);
    UpdateWindow(hWnd);
    InitD3D(hWnd);
    tagMSG msg;
    while (GetMessageA(&msg, null, 0, 0) != 0) {
        TranslateMessage(&msg);
        DispatchMessageA(&msg);
    }
    // tagMSG: wParam at 16.
    return ((int)(*((long*)((byte*)&msg + 16))));
}

/// <summary>
/// Creates a windowed device for hWnd into lpD3DDevice through IDirect3D9's CreateDevice, slot 16 of
/// its vtable, and answers its HRESULT.
/// </summary>
public static unsafe int InitD3D(HWND__* hWnd) {
    IDirect3D9* d3d = Direct3DCreate9(32);
    // _D3DPRESENT_PARAMETERS_: SwapEffect at 24 (D3DSWAPEFFECT_DISCARD), hDeviceWindow at 32,
    // Windowed at 40.
    _D3DPRESENT_PARAMETERS_ d3dpp = default;
    *((int*)((byte*)&d3dpp + 24)) = 1;
    *((HWND__**)((byte*)&d3dpp + 32)) = hWnd;
    *((int*)((byte*)&d3dpp + 40)) = 1;
    var createDevice = ((delegate* unmanaged[Stdcall]<IDirect3D9*, uint, int, HWND__*, uint, _D3DPRESENT_PARAMETERS_*, IDirect3DDevice9**, int>)((*((void***)d3d))[16]));
    IDirect3DDevice9* device = null;
    // D3DADAPTER_DEFAULT, D3DDEVTYPE_HAL, D3DCREATE_SOFTWARE_VERTEXPROCESSING.
    int hr = createDevice(d3d, 0, 1, hWnd, 32, &d3dpp, &device);
    lpD3DDevice = device;
    return hr;
}
}
