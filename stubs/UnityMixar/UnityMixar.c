/* Stand-in for the native UnityMixar plugin (webcams and ARToolKit marker detection).
 * Its webcams become cameras listed in a text file (UNITYMIXAR_CAMERAS, else
 * stubs/UnityMixar/cameras.txt), its ARToolKit marker detection becomes detections listed in a
 * text file (UNITYMIXAR_MARKERS, else stubs/UnityMixar/markers.txt).
 * Build: gcc -shared -fPIC -O2 -o libUnityMixar.so UnityMixar.c -lm
 * A C# bool is a 4-byte int here: functions return 1 for true, 0 for false. */
#define _POSIX_C_SOURCE 200809L
#include <ctype.h>
#include <math.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define NAME_CAPACITY 256 /* the StringBuilder capacity of the C# callers */
#define PATTERN_NUMBERS (4 * 3 * 16 * 16) /* 4 orientations x 3 colours x 16 x 16 */

typedef struct { int w, h, fps; } Mode;
typedef struct {
    char name[NAME_CAPACITY];
    Mode *modes;
    int nmodes;
    unsigned char *frame; /* RGB, top row first; NULL when the camera has no frame */
    int fw, fh;
} Camera;

typedef struct {
    int pass, pattern;
    double v[18]; /* confidence, position xyz, rotation xyzw, centre xy, four vertices xy */
} Detection;

static Camera *cams;
static int ncams = -1; /* -1 until a successful init */
static int connected = -1, curMode, streaming;

static int detW, detH, npatterns, passNo;
static Detection *dets;
static int ndets;
static int adpBlockSize = 3, adpMethod, adpInvert;
static double adpConstant = 5;

/* ---- files ---- */

/* The frame pixel at (x, y) of the frame scaled nearest to w x h, rows top first. */
static const unsigned char *scaledPixel(const Camera *cam, int x, int y, int w, int h)
{
    return cam->frame + 3 * ((size_t)y * cam->fh / h * cam->fw + (size_t)x * cam->fw / w);
}

static int skipSpaceAndComments(FILE *f)
{
    int c;
    while ((c = fgetc(f)) != EOF) {
        if (c == '#')
            while ((c = fgetc(f)) != EOF && c != '\n')
                ;
        else if (!isspace(c))
            return ungetc(c, f);
    }
    return EOF;
}

/* Binary P6 PPM with maxval 255; '#' comments allowed in the header. */
static unsigned char *loadPPM(const char *path, int *w, int *h)
{
    FILE *f = fopen(path, "rb");
    unsigned char *px = NULL;
    int maxval;
    if (!f)
        return NULL;
    if (fgetc(f) == 'P' && fgetc(f) == '6'
        && skipSpaceAndComments(f) != EOF && fscanf(f, "%d", w) == 1
        && skipSpaceAndComments(f) != EOF && fscanf(f, "%d", h) == 1
        && skipSpaceAndComments(f) != EOF && fscanf(f, "%d", &maxval) == 1
        && maxval == 255 && *w > 0 && *h > 0 && isspace(fgetc(f))) {
        size_t n = (size_t)*w * *h * 3;
        px = malloc(n);
        if (px && fread(px, 1, n, f) != n) {
            free(px);
            px = NULL;
        }
    }
    fclose(f);
    return px;
}

static char *trim(char *s)
{
    char *e = s + strlen(s);
    while (isspace((unsigned char)*s))
        s++;
    while (e > s && isspace((unsigned char)e[-1]))
        *--e = '\0';
    return s;
}

/* `name|WxH@fps ...|frame.ppm`; dir is the cameras file's folder ("" or ending in '/'). */
static int parseCamera(char *line, const char *dir, Camera *cam)
{
    char *modes = strchr(line, '|'), *frame, *tok, *save;
    memset(cam, 0, sizeof *cam);
    if (!modes)
        return 0;
    *modes++ = '\0';
    if ((frame = strchr(modes, '|')))
        *frame++ = '\0';
    snprintf(cam->name, NAME_CAPACITY, "%s", trim(line));
    for (tok = strtok_r(modes, " \t", &save); tok; tok = strtok_r(NULL, " \t", &save)) {
        Mode m, *grown;
        int used = 0;
        if (sscanf(tok, "%dx%d@%d%n", &m.w, &m.h, &m.fps, &used) != 3 || tok[used]
            || m.w <= 0 || m.h <= 0 || m.fps <= 0
            || !(grown = realloc(cam->modes, (cam->nmodes + 1) * sizeof m)))
            return 0;
        cam->modes = grown;
        cam->modes[cam->nmodes++] = m;
    }
    if (cam->nmodes == 0)
        return 0;
    if (frame && *(frame = trim(frame))) {
        char path[4096];
        snprintf(path, sizeof path, "%s%s", frame[0] == '/' ? "" : dir, frame);
        if (!(cam->frame = loadPPM(path, &cam->fw, &cam->fh)))
            return 0;
    }
    return 1;
}

/* ---- cameras ---- */

void release(void)
{
    for (int i = 0; i < ncams; i++) {
        free(cams[i].modes);
        free(cams[i].frame);
    }
    free(cams);
    cams = NULL;
    ncams = -1;
    connected = -1;
    streaming = 0;
}

int init(void)
{
    const char *path = getenv("UNITYMIXAR_CAMERAS");
    char dir[4096] = "", *line = NULL, *slash;
    size_t cap = 0;
    int ok = 1;
    FILE *f;
    if (!path)
        path = "stubs/UnityMixar/cameras.txt";
    release();
    if (!(f = fopen(path, "r")))
        return 0;
    snprintf(dir, sizeof dir, "%s", path);
    if ((slash = strrchr(dir, '/')))
        slash[1] = '\0';
    else
        dir[0] = '\0';
    ncams = 0;
    while (ok && getline(&line, &cap, f) != -1) {
        Camera *grown;
        if (!*trim(line))
            continue;
        if (!(grown = realloc(cams, (ncams + 1) * sizeof *cams)))
            ok = 0;
        else { /* counted even when its line is bad, so release frees what it holds */
            cams = grown;
            ok = parseCamera(line, dir, &cams[ncams++]);
        }
    }
    free(line);
    fclose(f);
    if (!ok)
        release();
    return ok;
}

int nrOfDevices(void) { return ncams; }

int getDeviceInfo(int i, char *s)
{
    if (i < 0 || i >= ncams)
        return 0;
    snprintf(s, NAME_CAPACITY, "%s", cams[i].name);
    return 1;
}

int connectToDevice(int i, int *resolution)
{
    if (i < 0 || i >= ncams)
        return 0;
    connected = i;
    curMode = 0;
    streaming = 0;
    resolution[0] = cams[i].modes[0].w;
    resolution[1] = cams[i].modes[0].h;
    return 1;
}

int disconnectFromDevice(void)
{
    if (connected < 0)
        return 0;
    connected = -1;
    streaming = 0;
    return 1;
}

int nrOfSupportedModes(void) { return connected < 0 ? -1 : cams[connected].nmodes; }

/* Mode j of the connected camera; NULL when none is connected or j is out of range. */
static const Mode *connectedMode(int j)
{
    return connected < 0 || j < 0 || j >= cams[connected].nmodes ? NULL : &cams[connected].modes[j];
}

int getModeData(int j, int *data)
{
    const Mode *m = connectedMode(j);
    if (!m)
        return 0;
    data[0] = m->w;
    data[1] = m->h;
    data[2] = m->fps;
    return 1;
}

int setMode(int j, int *resolution)
{
    const Mode *m = connectedMode(j);
    if (!m)
        return 0;
    curMode = j;
    resolution[0] = m->w;
    resolution[1] = m->h;
    return 1;
}

/* type 0 = grey, 1 = RGB24; the stand-in gives colours for both */
int startVideoStream(int type)
{
    if (connected < 0 || type < 0 || type > 1)
        return 0;
    streaming = 1;
    return 1;
}

int stopVideoStream(void)
{
    if (connected < 0)
        return 0;
    streaming = 0;
    return 1;
}

/* The frame scaled nearest to the mode's W x H: columns 0..W/2-1 into left, the next W/2 into
 * right; each (W/2) x H Colors (r,g,b,a floats), bottom row first. */
void updateVideoImageColors2(float *left, float *right)
{
    Camera *cam;
    int W, H, half;
    if (connected < 0 || !streaming)
        return;
    cam = &cams[connected];
    W = cam->modes[curMode].w;
    H = cam->modes[curMode].h;
    half = W / 2;
    for (int y = 0; y < H; y++)
        for (int x = 0; x < 2 * half; x++) {
            float *out = (x < half ? left : right) + 4 * ((size_t)(H - 1 - y) * half + x % half);
            const unsigned char *p = cam->frame ? scaledPixel(cam, x, y, W, H) : NULL;
            for (int c = 0; c < 3; c++)
                out[c] = p ? p[c] / 255.0f : 0;
            out[3] = 1;
        }
}

/* ---- detection ---- */

/* `pass pattern confidence px py pz qx qy qz qw [cx cy v0x v0y ... v3y]`; '#' starts a comment.
 * Returns 1 for a detection, 0 for a blank line, -1 for a malformed one. */
static int parseDetection(char *line, Detection *d)
{
    double num[20];
    int n = 0;
    char *s = line, *end;
    if ((end = strchr(line, '#')))
        *end = '\0';
    for (;;) {
        double v = strtod(s, &end);
        if (end == s)
            break;
        if (n == 20)
            return -1;
        num[n++] = v;
        s = end;
    }
    if (*trim(s))
        return -1;
    if (n == 0)
        return 0;
    if (n < 10 || num[0] != (int)num[0] || num[1] != (int)num[1])
        return -1;
    memset(d, 0, sizeof *d);
    d->pass = (int)num[0];
    d->pattern = (int)num[1];
    memcpy(d->v, num + 2, (n - 2) * sizeof(double));
    return 1;
}

void cleanupARToolkit(void)
{
    free(dets);
    dets = NULL;
    ndets = 0;
    npatterns = 0;
}

int initARToolkit(const char *camparamPath, int w, int h)
{
    FILE *f = fopen(camparamPath, "rb");
    const char *markers = getenv("UNITYMIXAR_MARKERS");
    char buf[137], *line = NULL;
    size_t cap = 0, size;
    int ok = 1;
    if (!f)
        return 0;
    size = fread(buf, 1, sizeof buf, f);
    fclose(f);
    if (size != 136)
        return 0;
    cleanupARToolkit();
    detW = w;
    detH = h;
    passNo = 0;
    if (!(f = fopen(markers ? markers : "stubs/UnityMixar/markers.txt", "r")))
        return 1;
    while (ok && getline(&line, &cap, f) != -1) {
        Detection d, *grown = NULL;
        int r = parseDetection(line, &d);
        if (r < 0 || (r > 0 && !(grown = realloc(dets, (ndets + 1) * sizeof d))))
            ok = 0;
        else if (r > 0) {
            dets = grown;
            dets[ndets++] = d;
        }
    }
    free(line);
    fclose(f);
    if (!ok)
        cleanupARToolkit();
    return ok;
}

/* An ARToolKit pattern: PATTERN_NUMBERS whole numbers 0..255 and nothing else. */
int loadPattern(const char *patternPath)
{
    FILE *f = fopen(patternPath, "r");
    char tok[32];
    int count = 0, ok = 1;
    if (!f)
        return 0;
    while (ok && fscanf(f, "%31s", tok) == 1) {
        size_t len = strlen(tok);
        ok = len <= 3 && strspn(tok, "0123456789") == len && atoi(tok) <= 255
             && ++count <= PATTERN_NUMBERS;
    }
    fclose(f);
    if (!ok || count != PATTERN_NUMBERS)
        return 0;
    npatterns++;
    return 1;
}

static int nextPass(void)
{
    int n = 0;
    passNo++;
    for (int i = 0; i < ndets; i++)
        n += dets[i].pass == passNo;
    return n;
}

int detectPatterns(int threshold)
{
    (void)threshold;
    return nextPass();
}

int detectPatternsUsingAdaptiveThreshold(int blockSize, float constantParam, int adaptiveMethod,
                                         int invert)
{
    adpBlockSize = blockSize;
    adpConstant = constantParam;
    adpMethod = adaptiveMethod;
    adpInvert = invert;
    return nextPass();
}

int getDetectionResultsByID(int id, double minCF, int maxResults, float width, float height,
                            double *confidences, float *positions, float *rotations,
                            float *centers, float *vertexs)
{
    int k = 0;
    (void)width;
    (void)height;
    if (id < 0 || id >= npatterns) /* not a loaded pattern */
        return 0;
    for (int i = 0; i < ndets && k < maxResults; i++) {
        const double *v = dets[i].v;
        if (dets[i].pass != passNo || dets[i].pattern != id || v[0] < minCF)
            continue;
        confidences[k] = v[0];
        for (int c = 0; c < 3; c++)
            positions[3 * k + c] = (float)v[1 + c];
        for (int c = 0; c < 4; c++)
            rotations[4 * k + c] = (float)v[4 + c];
        for (int c = 0; c < 2; c++)
            centers[2 * k + c] = (float)v[8 + c];
        for (int c = 0; c < 8; c++)
            vertexs[8 * k + c] = (float)v[10 + c];
        k++;
    }
    return k;
}

/* The connected camera's frame at detection size, grey, thresholded against the (box or
 * Gaussian) weighted mean of its blockSize x blockSize neighbourhood less the constant; pixels
 * outside the image are left out of both the sum and the weights. */
int drawAdaptiveThresholdImage(float *colors)
{
    Camera *cam = connected < 0 ? NULL : &cams[connected];
    int w = detW, h = detH, r = adpBlockSize / 2 > 0 ? adpBlockSize / 2 : 0;
    double sigma = 0.3 * ((adpBlockSize - 1) * 0.5 - 1) + 0.8, *grey, *wgt;
    if (!cam || !cam->frame || w <= 0 || h <= 0 || !(grey = malloc(sizeof(double) * w * h)))
        return 0;
    if (!(wgt = malloc(sizeof(double) * (2 * r + 1)))) {
        free(grey);
        return 0;
    }
    for (int i = -r; i <= r; i++)
        wgt[i + r] = adpMethod == 1 ? exp(-i * i / (2 * sigma * sigma)) : 1;
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            const unsigned char *p = scaledPixel(cam, x, y, w, h);
            grey[y * w + x] = 0.299 * p[0] + 0.587 * p[1] + 0.114 * p[2];
        }
    for (int y = 0; y < h; y++)
        for (int x = 0; x < w; x++) {
            double sum = 0, weights = 0;
            int white;
            float *out = colors + 4 * ((size_t)(h - 1 - y) * w + x);
            for (int dy = -r; dy <= r; dy++)
                for (int dx = -r; dx <= r; dx++)
                    if (y + dy >= 0 && y + dy < h && x + dx >= 0 && x + dx < w) {
                        double k = wgt[dy + r] * wgt[dx + r];
                        sum += k * grey[(y + dy) * w + x + dx];
                        weights += k;
                    }
            white = grey[y * w + x] > sum / weights - adpConstant;
            out[0] = out[1] = out[2] = white != (adpInvert != 0);
            out[3] = 1;
        }
    free(grey);
    free(wgt);
    return 1;
}
