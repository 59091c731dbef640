/* Stand-in for d3d9.dll, which Windows has and these machines lack; a renderer is not rebuilt.
 * Direct3DCreate9 answers an IDirect3D9 whose vtable holds CreateDevice alone, at slot 16. The device
 * that CreateDevice makes records its window and has no methods. */
#include <stdlib.h>
#include <stdint.h>

#define D3DERR_INVALIDCALL ((int32_t)0x8876086C)

typedef struct DEVICE {
    void **vtable;
    void *hFocusWindow;
} DEVICE;

typedef struct D3D9 {
    void **vtable;
} D3D9;

static int32_t CreateDevice(D3D9 *self, uint32_t Adapter, int32_t DeviceType, void *hFocusWindow, uint32_t BehaviorFlags,
                            void *pPresentationParameters, DEVICE **ppReturnedDeviceInterface) {
    if (!pPresentationParameters || !ppReturnedDeviceInterface) return D3DERR_INVALIDCALL;
    DEVICE *device = calloc(1, sizeof *device);
    device->hFocusWindow = hFocusWindow;
    *ppReturnedDeviceInterface = device;
    return 0;
}

static void *vtable[17] = { [16] = (void *)CreateDevice };

D3D9 *Direct3DCreate9(uint32_t SDKVersion) {
    D3D9 *d3d = malloc(sizeof *d3d);
    d3d->vtable = vtable;
    return d3d;
}
