/* Stand-in for D3DX's texture loading in d3dx9_43.dll, which Windows has and these machines lack; a
 * renderer is not rebuilt. D3DXCreateTextureFromFileExA reads a BMP file's header and answers a
 * texture object that records what was asked for, with no pixels. Its layout:
 *   offset 0  vtable pointer (null: no methods)
 *   offset 8  width        offset 12 height   (the BMP's own where D3DX_DEFAULT is asked)
 *   offset 16 mip levels   offset 20 pool     offset 24 colour key */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include <string.h>

#define D3DERR_INVALIDCALL ((int32_t)0x8876086C)
#define D3DXERR_INVALIDDATA ((int32_t)0x88760B59)
#define D3DX_DEFAULT 0xFFFFFFFFu

typedef struct TEXTURE {
    void **vtable;
    uint32_t width, height, mipLevels;
    int32_t pool;
    uint32_t colorKey;
} TEXTURE;

int32_t D3DXCreateTextureFromFileExA(void *pDevice, const char *pSrcFile, uint32_t width, uint32_t height,
                                     uint32_t mipLevels, uint32_t usage, int32_t format, int32_t pool,
                                     uint32_t filter, uint32_t mipFilter, uint32_t colorKey, void *pSrcInfo,
                                     void *pPalette, TEXTURE **ppTexture) {
    unsigned char header[26];
    int32_t bmpWidth, bmpHeight;
    if (!pDevice) return D3DERR_INVALIDCALL;
    FILE *file = fopen(pSrcFile, "rb");
    if (!file) return D3DXERR_INVALIDDATA;
    size_t n = fread(header, 1, sizeof header, file);
    fclose(file);
    /* 'BM', then the width and height of the bitmap info header at 18 and 22; a negative height is a
     * top-down image. */
    if (n != sizeof header || header[0] != 'B' || header[1] != 'M') return D3DXERR_INVALIDDATA;
    memcpy(&bmpWidth, header + 18, 4);
    memcpy(&bmpHeight, header + 22, 4);
    TEXTURE *texture = calloc(1, sizeof *texture);
    texture->width = width == D3DX_DEFAULT ? (uint32_t)bmpWidth : width;
    texture->height = height == D3DX_DEFAULT ? (uint32_t)abs(bmpHeight) : height;
    texture->mipLevels = mipLevels;
    texture->pool = pool;
    texture->colorKey = colorKey;
    *ppTexture = texture;
    return 0;
}
