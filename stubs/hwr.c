/* Stand-in for the handwriting-recognition engine that SLChrPad's SLRecognizer wraps (mapped by
 * <dllmap> in SLChrPad's App.config). The real engine is not rebuilt. This one computes its
 * candidates from the strokes it is given: the number of strokes and the direction of each
 * stroke (start to end, in eight directions, or a dot) pick a place in the characters of the
 * asked character type and language, and the five candidates are the characters from there on.
 * Ink too short to read is not recognised. */
#include <math.h>
#include <stdint.h>

#define HWR_SUCCESS 1
#define STATUS_SUCCESS 0x0000
#define STATUS_NOT_RECOGNIZED 0x0021
#define STATUS_NOT_INITIALIZED 0x0041

enum { CHAR_AUTO, CHAR_ALPHABET, CHAR_NUMERIC, CHAR_SYMBOL };
enum { LANG_JAPANESE = 0x0411, LANG_KOREAN = 0x0412, LANG_CHINESE = 0x0804 };

static int initialized;

static const uint32_t symbols[] = { 0xFF01, 0xFF1F, 0xFF0B, 0xFF0D, 0xFF0A, 0xFF0F, 0xFF1D, 0xFF08,
                                    0xFF09, 0xFF0E, 0xFF0C, 0xFF1A, 0x3001, 0x3002, 0x30FB, 0xFF5E };

/* The n-th character of a character set, and the set's size. */
static int charset(int type, int language, int n, uint32_t *code)
{
    int size;
    switch (type) {
    case CHAR_ALPHABET: size = 52; *code = n < 26 ? 0xFF21 + n : 0xFF41 + n - 26; break;
    case CHAR_NUMERIC: size = 10; *code = 0xFF10 + n; break;
    case CHAR_SYMBOL: size = sizeof symbols / sizeof symbols[0]; *code = symbols[n % size]; break;
    default:
        if (language == LANG_CHINESE) { size = 256; *code = 0x4E00 + n; }      /* CJK ideographs */
        else if (language == LANG_KOREAN) { size = 256; *code = 0xAC00 + n; }  /* Hangul syllables */
        else { size = 83; *code = 0x3041 + n; }                                 /* hiragana */
        break;
    }
    return size;
}

short HWR_InitSystem(short *status)
{
    initialized = 1;
    *status = STATUS_SUCCESS;
    return HWR_SUCCESS;
}

void HWR_CloseSystem(void)
{
    initialized = 0;
}

/* xy holds the points of all strokes as x,y pairs; lengths[i] is the point count of stroke i.
 * count is the capacity of codes on input and the number of candidates on output. */
short HWR_Recognize(const int16_t *xy, const int32_t *lengths, int32_t strokes, int32_t type, int32_t language,
                    uint32_t *codes, int32_t *count, short *status)
{
    uint32_t feature = (uint32_t)strokes;
    double ink = 0;
    int s, i, p = 0, size, start;

    *status = STATUS_SUCCESS;
    if (!initialized) {
        *status = STATUS_NOT_INITIALIZED;
        *count = 0;
        return HWR_SUCCESS;
    }

    for (s = 0; s < strokes; s++) {
        const int16_t *first = xy + 2 * p, *last = xy + 2 * (p + lengths[s] - 1);
        double dx = last[0] - first[0], dy = last[1] - first[1];
        uint32_t direction = 8; /* a dot */
        for (i = 1; i < lengths[s]; i++)
            ink += hypot(xy[2 * (p + i)] - xy[2 * (p + i - 1)], xy[2 * (p + i) + 1] - xy[2 * (p + i - 1) + 1]);
        if (hypot(dx, dy) >= 8)
            direction = (uint32_t)lround(atan2(dy, dx) / (M_PI / 4) + 8) % 8;
        feature = feature * 9 + direction;
        p += lengths[s];
    }
    if (ink < 8) {
        *status = STATUS_NOT_RECOGNIZED;
        *count = 0;
        return HWR_SUCCESS;
    }

    size = charset(type, language, 0, &codes[0]);
    start = (int)(feature * 7 % (uint32_t)size);
    if (*count > size)
        *count = size;
    for (i = 0; i < *count; i++)
        charset(type, language, (start + i) % size, &codes[i]);
    return HWR_SUCCESS;
}
