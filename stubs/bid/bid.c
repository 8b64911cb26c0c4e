/*
 * Stand-in for the native BID tracing exports of .NET Framework's System.Data.dll on Windows,
 * which Mono lacks. Built as libSystem.Data.so beside Tracing.exe, where Mono probes for
 * "System.Data.dll". It is a plain trace sink: once DllBidInitialize has run, each string put
 * is written to standard error as one line, its UTF-16 turned into UTF-8.
 */
#include <stdint.h>
#include <stdio.h>

static int initialized;

void DllBidInitialize(void)
{
    initialized = 1;
}

static void put_utf8(uint32_t c)
{
    if (c < 0x80) {
        fputc((int)c, stderr);
    } else if (c < 0x800) {
        fputc(0xC0 | (c >> 6), stderr);
        fputc(0x80 | (c & 0x3F), stderr);
    } else if (c < 0x10000) {
        fputc(0xE0 | (c >> 12), stderr);
        fputc(0x80 | ((c >> 6) & 0x3F), stderr);
        fputc(0x80 | (c & 0x3F), stderr);
    } else {
        fputc(0xF0 | (c >> 18), stderr);
        fputc(0x80 | ((c >> 12) & 0x3F), stderr);
        fputc(0x80 | ((c >> 6) & 0x3F), stderr);
        fputc(0x80 | (c & 0x3F), stderr);
    }
}

/* A string put before DllBidInitialize is dropped. A lone surrogate becomes U+FFFD. */
void DllBidPutStrW(void *hID, uintptr_t src, uintptr_t info, const uint16_t *str)
{
    (void)hID;
    (void)src;
    (void)info;
    if (!initialized) {
        return;
    }
    for (; str != NULL && *str != 0; str++) {
        uint32_t c = *str;
        if (c >= 0xD800 && c < 0xDC00 && str[1] >= 0xDC00 && str[1] < 0xE000) {
            c = 0x10000 + ((c - 0xD800) << 10) + (*++str - 0xDC00);
        } else if (c >= 0xD800 && c < 0xE000) {
            c = 0xFFFD;
        }
        put_utf8(c);
    }
    fputc('\n', stderr);
    fflush(stderr);
}
