/* Stand-in for winmm.dll's buffered file calls (mmio), which Windows has and these machines lack:
 * only the calls that Module makes, reading a RIFF file through the C library. A handle is a block
 * from malloc that is kept in a list while it is open, so closing a handle that is not open answers
 * MMSYSERR_INVALHANDLE instead of touching it. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>

#define MMSYSERR_INVALHANDLE 5
#define MMIOERR_CANNOTSEEK 263
#define MMIOERR_CHUNKNOTFOUND 265
#define MMIO_FINDCHUNK 16
#define FOURCC_RIFF 1179011410 /* 'RIFF' */
#define FOURCC_LIST 1414744396 /* 'LIST' */

typedef struct MMCKINFO {
    uint32_t ckid, cksize, fccType, dwDataOffset, dwFlags;
} MMCKINFO;

typedef struct HMMIO {
    FILE *file;
    struct HMMIO *next;
} HMMIO;

static HMMIO *open_handles;

HMMIO *mmioOpenA(const char *pszFileName, void *pmmioinfo, uint32_t fdwOpen) {
    FILE *file = fopen(pszFileName, "rb");
    if (!file) return NULL;
    HMMIO *h = malloc(sizeof *h);
    h->file = file;
    h->next = open_handles;
    open_handles = h;
    return h;
}

uint32_t mmioClose(HMMIO *hmmio, uint32_t fuClose) {
    for (HMMIO **p = &open_handles; *p; p = &(*p)->next) {
        if (*p == hmmio) {
            *p = hmmio->next;
            fclose(hmmio->file);
            free(hmmio);
            return 0;
        }
    }
    return MMSYSERR_INVALHANDLE;
}

int32_t mmioSeek(HMMIO *hmmio, int32_t lOffset, int32_t iOrigin) {
    if (fseek(hmmio->file, lOffset, iOrigin) != 0) return -1;
    return (int32_t)ftell(hmmio->file);
}

int32_t mmioRead(HMMIO *hmmio, char *pch, int32_t cch) {
    size_t n = fread(pch, 1, (size_t)cch, hmmio->file);
    return ferror(hmmio->file) ? -1 : (int32_t)n;
}

/* Reads the chunk header at the current position, the form type too for a RIFF or LIST chunk, and
 * leaves the position at the chunk's data. With MMIO_FINDCHUNK it passes over the chunks whose id is
 * not pmmcki's, up to the end of the parent's data. */
uint32_t mmioDescend(HMMIO *hmmio, MMCKINFO *pmmcki, const MMCKINFO *pmmckiParent, uint32_t fuDescend) {
    uint32_t wanted = pmmcki->ckid;
    long end = pmmckiParent ? (long)pmmckiParent->dwDataOffset + pmmckiParent->cksize : -1;
    for (;;) {
        uint32_t header[2];
        long at = ftell(hmmio->file);
        if ((end >= 0 && at + 8 > end) || fread(header, 4, 2, hmmio->file) != 2)
            return MMIOERR_CHUNKNOTFOUND;
        if (!(fuDescend & MMIO_FINDCHUNK) || header[0] == wanted) {
            pmmcki->ckid = header[0];
            pmmcki->cksize = header[1];
            pmmcki->fccType = 0;
            pmmcki->dwDataOffset = (uint32_t)(at + 8);
            pmmcki->dwFlags = 0;
            if ((header[0] == FOURCC_RIFF || header[0] == FOURCC_LIST) && fread(&pmmcki->fccType, 4, 1, hmmio->file) != 1)
                return MMIOERR_CHUNKNOTFOUND;
            return 0;
        }
        if (fseek(hmmio->file, (long)header[1] + (header[1] & 1), SEEK_CUR) != 0)
            return MMIOERR_CHUNKNOTFOUND;
    }
}

/* Moves past the end of the chunk and its pad byte. */
uint32_t mmioAscend(HMMIO *hmmio, MMCKINFO *pmmcki, uint32_t fuAscend) {
    long end = (long)pmmcki->dwDataOffset + pmmcki->cksize + (pmmcki->cksize & 1);
    return fseek(hmmio->file, end, SEEK_SET) != 0 ? MMIOERR_CANNOTSEEK : 0;
}
