/* Stand-in for user32.dll, which Windows has and these machines lack: only the calls that the start
 * makes, with no display. Each byte of standard input is one key press, a WM_KEYDOWN whose wParam is
 * that byte (a letter as its upper-case virtual-key code); the end of input is the user closing the
 * window, a WM_CLOSE. Each message sent to a window's procedure is printed as one line, with the
 * procedure's answer, so that a person sees what the window received. Structures follow the 64-bit
 * layout. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <ctype.h>
#include <unistd.h>

#define WM_DESTROY 2
#define WM_CLOSE 16
#define WM_QUIT 18
#define WM_KEYDOWN 256

typedef int (*WNDPROC)(void *hwnd, uint32_t msg, uint32_t wParam, int32_t lParam);

typedef struct WNDCLASSA {
    uint32_t style;
    WNDPROC lpfnWndProc;
    int32_t cbClsExtra, cbWndExtra;
    void *hInstance, *hIcon, *hCursor, *hbrBackground;
    const char *lpszMenuName, *lpszClassName;
} WNDCLASSA;

typedef struct MSG {
    void *hwnd;
    uint32_t message;
    uint64_t wParam;
    int64_t lParam;
    uint32_t time;
    int32_t x, y;
    uint32_t lPrivate;
} MSG;

typedef struct CLASS {
    char *name;
    WNDPROC proc;
    struct CLASS *next;
} CLASS;

typedef struct HWND {
    WNDPROC proc;
} HWND;

static CLASS *classes;
static HWND *last_window;
static int quit_posted, quit_code;

static int send(HWND *hwnd, uint32_t msg, uint32_t wParam, int32_t lParam) {
    int result = hwnd->proc(hwnd, msg, wParam, lParam);
    printf("message %u wParam %u -> %d\n", msg, wParam, result);
    fflush(stdout);
    return result;
}

uint16_t RegisterClassA(const WNDCLASSA *lpWndClass) {
    CLASS *c = malloc(sizeof *c);
    c->name = strdup(lpWndClass->lpszClassName);
    c->proc = lpWndClass->lpfnWndProc;
    c->next = classes;
    classes = c;
    return 1;
}

HWND *CreateWindowExA(uint32_t dwExStyle, const char *lpClassName, const char *lpWindowName, uint32_t dwStyle,
                      int x, int y, int nWidth, int nHeight, void *hWndParent, void *hMenu, void *hInstance, void *lpParam) {
    for (CLASS *c = classes; c; c = c->next) {
        if (strcmp(c->name, lpClassName) == 0) {
            last_window = malloc(sizeof *last_window);
            last_window->proc = c->proc;
            return last_window;
        }
    }
    return NULL;
}

int ShowWindow(HWND *hWnd, int nCmdShow) { return 0; }

int UpdateWindow(HWND *hWnd) { return hWnd != NULL; }

int GetMessageA(MSG *lpMsg, HWND *hWnd, uint32_t wMsgFilterMin, uint32_t wMsgFilterMax) {
    unsigned char key;
    memset(lpMsg, 0, sizeof *lpMsg);
    if (quit_posted) {
        lpMsg->message = WM_QUIT;
        lpMsg->wParam = (uint64_t)(int64_t)quit_code;
        return 0;
    }
    lpMsg->hwnd = last_window;
    if (read(0, &key, 1) == 1) {
        lpMsg->message = WM_KEYDOWN;
        lpMsg->wParam = toupper(key);
    } else {
        lpMsg->message = WM_CLOSE;
    }
    return 1;
}

/* Makes no WM_CHAR. */
int TranslateMessage(const MSG *lpMsg) { return 0; }

int DispatchMessageA(const MSG *lpMsg) {
    if (!lpMsg->hwnd) return 0;
    return send(lpMsg->hwnd, lpMsg->message, (uint32_t)lpMsg->wParam, (int32_t)lpMsg->lParam);
}

int DefWindowProcA(HWND *hWnd, uint32_t msg, uint32_t wParam, int32_t lParam) {
    if (msg == WM_CLOSE) send(hWnd, WM_DESTROY, 0, 0);
    return 0;
}

void PostQuitMessage(int nExitCode) {
    quit_posted = 1;
    quit_code = nExitCode;
}
