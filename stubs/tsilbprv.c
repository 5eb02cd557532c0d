/* Stand-in for tsilbprv.dll, which can't be had here: the preview of a stand-in label is a
   libgdiplus bitmap (Mono's HBITMAP) of the label's size, white, or grey in test mode. */
#include <stdlib.h>
#include <string.h>

int GdiplusStartup(unsigned long *token, const void *input, void *output);
int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);

void *MakeLabelPreview(const int *label, int test)
{
    static unsigned long token = 0;
    long input[3] = { 1 }; /* GdiplusStartupInput: version 1, no callback, no options */
    size_t size = (size_t)label[0] * label[1] * 4;
    void *pixels = memset(malloc(size), test ? 0xC0 : 0xFF, size), *bitmap = NULL;

    if (token == 0)
        GdiplusStartup(&token, input, NULL);
    /* 0x22009: PixelFormat32bppRGB */
    GdipCreateBitmapFromScan0(label[0], label[1], label[0] * 4, 0x22009, pixels, &bitmap);
    return bitmap;
}
