/*
 * Stand-in for the Windows host: the user32, gdi32, uxtheme and comctl32 entry points that the
 * library's NativeMethods declares, for running the controls under Mono away from Windows. It is
 * not Windows and draws no Windows look; the dllmap in LanteRia.Components.WindowsUI.dll.config
 * sends those DLLs here.
 *
 * Under Mono, Graphics.GetHdc hands out the GpGraphics pointer and Font.ToHfont the GpFont pointer,
 * so an HDC here is a libgdiplus graphics and a selected font a libgdiplus font: text and theme parts
 * are drawn through libgdiplus. Mono's windows are not Windows windows, so window and common-control
 * messages only keep plain state (a tool-tip window's tools, an edit window's balloon) and answer
 * what Windows answers when there is nothing to act on. The environment variable WIN32STUB_THEME, read on each call, chooses
 * the look: "classic" turns visual styles off; anything else, or nothing, leaves them on.
 */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <math.h>

typedef struct { int left, top, right, bottom; } RECT;
typedef struct { float x, y, width, height; } RectF;
typedef struct { int x, y; } Point;

/* The libgdiplus calls used here; every one returns a GpStatus, 0 for success. */
int GdipCreateSolidFill(uint32_t argb, void **brush);
int GdipDeleteBrush(void *brush);
int GdipCreatePen1(uint32_t argb, float width, int unit, void **pen);
int GdipDeletePen(void *pen);
int GdipFillRectangleI(void *g, void *brush, int x, int y, int width, int height);
int GdipDrawRectangleI(void *g, void *pen, int x, int y, int width, int height);
int GdipDrawLineI(void *g, void *pen, int x1, int y1, int x2, int y2);
int GdipFillPolygonI(void *g, void *brush, const Point *points, int count, int fillMode);
int GdipSetClipRectI(void *g, int x, int y, int width, int height, int combineMode);
int GdipSaveGraphics(void *g, unsigned int *state);
int GdipRestoreGraphics(void *g, unsigned int state);
int GdipStringFormatGetGenericTypographic(void **format);
int GdipCloneStringFormat(void *format, void **clone);
int GdipDeleteStringFormat(void *format);
int GdipSetStringFormatAlign(void *format, int align);
int GdipSetStringFormatLineAlign(void *format, int align);
int GdipSetStringFormatFlags(void *format, int flags);
int GdipSetStringFormatHotkeyPrefix(void *format, int prefix);
int GdipSetStringFormatTabStops(void *format, float firstTabOffset, int count, const float *tabStops);
int GdipDrawString(void *g, const uint16_t *text, int length, void *font, const RectF *layout, void *format, void *brush);
int GdipMeasureString(void *g, const uint16_t *text, int length, void *font, const RectF *layout, void *format, RectF *box, int *codepointsFitted, int *linesFilled);
int GdipGetGenericFontFamilySansSerif(void **family);
int GdipCreateFont(void *family, float emSize, int style, int unit, void **font);
int GdipCloneImage(void *image, void **clone);
int GdipDisposeImage(void *image);
int GdipGetDC(void *g, void **hdc);
int GdipReleaseDC(void *g, void *hdc);
int GdipGetTextContrast(void *g, unsigned int *contrast);
int GdipSetTextContrast(void *g, unsigned int contrast);

#define TRUE 1
#define FALSE 0
#define S_OK 0
#define E_INVALIDARG ((int)0x80070057)

#define DT_CENTER 0x1
#define DT_RIGHT 0x2
#define DT_VCENTER 0x4
#define DT_BOTTOM 0x8
#define DT_WORDBREAK 0x10
#define DT_SINGLELINE 0x20
#define DT_EXPANDTABS 0x40
#define DT_NOCLIP 0x100
#define DT_CALCRECT 0x400
#define DT_NOPREFIX 0x800
#define DT_RTLREADING 0x20000
#define DT_HIDEPREFIX 0x100000

#define TTM_ACTIVATE 0x401
#define TTM_GETTOOLCOUNT 0x40D
#define TTM_TRACKACTIVATE 0x411
#define TTM_TRACKPOSITION 0x412
#define TTM_SETTITLE 0x421
#define TTM_ADDTOOL 0x432
#define TTM_DELTOOL 0x433
#define TTM_SETTOOLINFO 0x436
#define TTM_GETCURRENTTOOL 0x43B
#define EM_SETREADONLY 0xCF
#define EM_SHOWBALLOONTIP 0x1503

#define WINDOW_COLOR 0xFFECE9D8u
#define GRAY_TEXT_COLOR 0xFFACA899u

static int ThemesOn(void)
{
	const char *setting = getenv("WIN32STUB_THEME");
	return !(setting && strcmp(setting, "classic") == 0);
}

/* ---- Device contexts: the font, text colour and background mode selected into each ---- */

/* libgdiplus refuses most drawing on a graphics while its HDC is out, so drawing here hands the
 * HDC back for the call and takes it out again afterwards. */
static int Unlock(void *hdc)
{
	return GdipReleaseDC(hdc, hdc) == 0;
}

static void Relock(void *hdc, int unlocked)
{
	void *again;
	if (unlocked)
		GdipGetDC(hdc, &again);
}

typedef struct { void *hdc; void *font; uint32_t color; int bkMode; } DcState;
static DcState dcs[64];
static int nextDc;

/* libgdiplus draws no differently for a graphics' text contrast, and a new graphics has 4: the
 * stand-in marks each graphics whose HDC it has met with another value, so that a new graphics
 * given a freed one's address is not taken for it. */
#define MET_CONTRAST 5

static DcState *Dc(void *hdc)
{
	unsigned int contrast = 0;
	int i, unlocked = Unlock(hdc);
	GdipGetTextContrast(hdc, &contrast);
	GdipSetTextContrast(hdc, MET_CONTRAST);
	Relock(hdc, unlocked);
	for (i = 0; i < 64 && dcs[i].hdc != hdc; i++)
		;
	if (i < 64 && contrast == MET_CONTRAST)
		return &dcs[i];
	/* Every new graphics' HDC starts with the default font, black text and an opaque background. */
	if (i == 64)
		i = nextDc++ % 64;
	dcs[i].hdc = hdc;
	dcs[i].font = NULL;
	dcs[i].color = 0;
	dcs[i].bkMode = 2;
	return &dcs[i];
}

static void *DefaultFont(void)
{
	static void *font;
	void *family;
	if (!font && GdipGetGenericFontFamilySansSerif(&family) == 0)
		GdipCreateFont(family, 8.25f, 0, 3 /* UnitPoint */, &font);
	return font;
}

static void *DcFont(void *hdc)
{
	DcState *dc = Dc(hdc);
	return dc->font ? dc->font : DefaultFont();
}

void *SelectObject(void *hdc, void *object)
{
	DcState *dc = Dc(hdc);
	void *previous = dc->font;
	dc->font = object;
	return previous;
}

/* The colour bitmaps that GetIconInfo has handed out and DeleteObject has not yet disposed. */
static void *iconBitmaps[16];

int DeleteObject(void *object)
{
	int i;
	for (i = 0; i < 16; i++)
		if (object && iconBitmaps[i] == object) {
			iconBitmaps[i] = NULL;
			return GdipDisposeImage(object) == 0;
		}
	/* Font.ToHfont under Mono returns the Font's own object, which the Font frees. */
	return object != NULL;
}

int SetBkMode(void *hdc, int mode)
{
	DcState *dc = Dc(hdc);
	int previous = dc->bkMode;
	if (mode != 1 /* TRANSPARENT */ && mode != 2 /* OPAQUE */)
		return 0;
	dc->bkMode = mode;
	return previous;
}

int SetTextColor(void *hdc, uint32_t colorref)
{
	DcState *dc = Dc(hdc);
	uint32_t previous = dc->color;
	dc->color = colorref & 0xFFFFFF;
	return (int)previous;
}

int ExcludeClipRect(void *hdc, int left, int top, int right, int bottom)
{
	int unlocked = Unlock(hdc);
	int status = GdipSetClipRectI(hdc, left, top, right - left, bottom - top, 4 /* CombineModeExclude */);
	Relock(hdc, unlocked);
	return status == 0 ? 3 /* COMPLEXREGION */ : 0;
}

/* ---- Text ---- */

/* Decodes UTF-8 (what Mono passes for a CharSet.Auto string) into UTF-16, keeping at most count
 * code units when count is not negative, as the callers count in .NET characters. */
static uint16_t *Utf16FromUtf8(const char *text, int count, int *length)
{
	const unsigned char *s = (const unsigned char *)text;
	size_t size = strlen(text);
	uint16_t *w = malloc((size + 1) * sizeof(uint16_t));
	int n = 0;
	while (*s && (count < 0 || n < count)) {
		uint32_t c = *s++;
		int more = c >= 0xF0 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
		c &= more == 3 ? 0x07 : more == 2 ? 0x0F : more == 1 ? 0x1F : 0x7F;
		while (more-- > 0 && (*s & 0xC0) == 0x80)
			c = (c << 6) | (*s++ & 0x3F);
		if (c >= 0x10000) {
			c -= 0x10000;
			w[n++] = (uint16_t)(0xD800 + (c >> 10));
			if (count >= 0 && n >= count)
				break;
			w[n++] = (uint16_t)(0xDC00 + (c & 0x3FF));
		} else {
			w[n++] = (uint16_t)c;
		}
	}
	w[n] = 0;
	*length = n;
	return w;
}

static uint16_t *Utf16Copy(const uint16_t *text, int count, int *length)
{
	int n = 0;
	uint16_t *w;
	while (text[n] && (count < 0 || n < count))
		n++;
	w = malloc((n + 1) * sizeof(uint16_t));
	memcpy(w, text, n * sizeof(uint16_t));
	w[n] = 0;
	*length = n;
	return w;
}

static void *TextFormat(void *g, void *font, unsigned int format)
{
	void *typographic, *result;
	int flags = 0;
	GdipStringFormatGetGenericTypographic(&typographic);
	GdipCloneStringFormat(typographic, &result);
	GdipSetStringFormatAlign(result, format & DT_RIGHT ? 2 : format & DT_CENTER ? 1 : 0);
	if (format & DT_SINGLELINE)
		GdipSetStringFormatLineAlign(result, format & DT_BOTTOM ? 2 : format & DT_VCENTER ? 1 : 0);
	if (!(format & DT_WORDBREAK) || (format & DT_SINGLELINE))
		flags |= 0x1000; /* NoWrap */
	if (format & DT_NOCLIP)
		flags |= 0x4000; /* NoClip */
	if (format & DT_RTLREADING)
		flags |= 0x1; /* DirectionRightToLeft */
	GdipSetStringFormatFlags(result, flags | 0x800 /* MeasureTrailingSpaces */);
	GdipSetStringFormatHotkeyPrefix(result, format & DT_NOPREFIX ? 0 : format & DT_HIDEPREFIX ? 2 : 1);
	if (format & DT_EXPANDTABS) {
		/* Tabs stop every eight average characters. */
		static const uint16_t zero[] = { '0' };
		RectF layout = { 0, 0, 0, 0 }, box;
		float stop;
		GdipMeasureString(g, zero, 1, font, &layout, typographic, &box, NULL, NULL);
		stop = box.width * 8;
		GdipSetStringFormatTabStops(result, 0, 1, &stop);
	}
	return result;
}

/* Draws or, with DT_CALCRECT, measures UTF-16 text in the HDC's font and the given colour, over
 * the given background colour where it is not 0. An HDC that its graphics has taken back is no
 * longer one, and nothing is drawn through it. */
static int DrawUtf16(void *hdc, const uint16_t *text, int length, RECT *rect, unsigned int format, uint32_t argb, uint32_t back)
{
	void *font = DcFont(hdc);
	int unlocked = Unlock(hdc);
	void *stringFormat;
	RectF layout = { (float)rect->left, (float)rect->top, (float)(rect->right - rect->left), (float)(rect->bottom - rect->top) };
	RectF box = { 0, 0, 0, 0 };
	void *brush;
	if (!unlocked)
		return 0;
	stringFormat = TextFormat(hdc, font, format);
	if (layout.width < 0)
		layout.width = 0;
	if (layout.height < 0)
		layout.height = 0;
	if (format & DT_CALCRECT) {
		if (!(format & DT_WORDBREAK) || (format & DT_SINGLELINE))
			layout.width = 0;
		layout.height = 0;
		GdipMeasureString(hdc, text, length, font, &layout, stringFormat, &box, NULL, NULL);
		rect->right = rect->left + (int)ceilf(box.width);
		rect->bottom = rect->top + (int)ceilf(box.height);
	} else {
		GdipMeasureString(hdc, text, length, font, &layout, stringFormat, &box, NULL, NULL);
		if (back) {
			GdipCreateSolidFill(back, &brush);
			GdipFillRectangleI(hdc, brush, (int)box.x, (int)box.y, (int)ceilf(box.width), (int)ceilf(box.height));
			GdipDeleteBrush(brush);
		}
		GdipCreateSolidFill(argb, &brush);
		GdipDrawString(hdc, text, length, font, &layout, stringFormat, brush);
		GdipDeleteBrush(brush);
	}
	GdipDeleteStringFormat(stringFormat);
	Relock(hdc, unlocked);
	return (int)ceilf(box.height);
}

int DrawText(void *hdc, const char *text, int count, RECT *rect, unsigned int format)
{
	int length, height;
	uint16_t *w;
	DcState *dc = Dc(hdc);
	if (!text || !rect)
		return 0;
	w = Utf16FromUtf8(text, count, &length);
	/* An opaque background mode fills behind the text in the default background colour, white. */
	height = DrawUtf16(hdc, w, length, rect, format, 0xFF000000u | ((dc->color & 0xFF) << 16) | (dc->color & 0xFF00) | ((dc->color >> 16) & 0xFF), dc->bkMode == 2 /* OPAQUE */ ? 0xFFFFFFFFu : 0);
	free(w);
	return height;
}

int GetTextExtentPoint32(void *hdc, const char *text, int count, int *size)
{
	int length;
	uint16_t *w;
	RECT rect = { 0, 0, 0, 0 };
	if (!text || !size)
		return FALSE;
	w = Utf16FromUtf8(text, count, &length);
	DrawUtf16(hdc, w, length, &rect, DT_CALCRECT | DT_SINGLELINE | DT_NOPREFIX, 0, 0);
	free(w);
	size[0] = rect.right;
	size[1] = rect.bottom;
	return TRUE;
}

/* ---- Icons: under Mono an icon handle is a GpBitmap, and Image.FromHbitmap clones one ---- */

typedef struct { int fIcon, xHotspot, yHotspot; void *hbmMask, *hbmColor; } ICONINFO;

int GetIconInfo(void *icon, ICONINFO *info)
{
	int i;
	if (!icon || !info || GdipCloneImage(icon, &info->hbmColor) != 0)
		return FALSE;
	for (i = 0; i < 16 && iconBitmaps[i]; i++)
		;
	if (i < 16)
		iconBitmaps[i] = info->hbmColor;
	info->fIcon = TRUE;
	info->xHotspot = 0;
	info->yHotspot = 0;
	info->hbmMask = NULL;
	return TRUE;
}

/* ---- Theme ---- */

typedef struct { char className[32]; } Theme;
typedef struct { int cbSize, major, minor, build, platform; } DLLVERSIONINFO;

int IsThemeActive(void)
{
	return ThemesOn();
}

int IsAppThemed(void)
{
	return ThemesOn();
}

int DllGetVersion(DLLVERSIONINFO *info)
{
	/* Version 6 of the common controls, as a program with visual styles enabled loads. */
	if (!info || info->cbSize < (int)sizeof(DLLVERSIONINFO))
		return E_INVALIDARG;
	info->major = 6;
	info->minor = 0;
	info->build = 0;
	info->platform = 2; /* DLLVER_PLATFORM_NT */
	return S_OK;
}

void *OpenThemeData(void *hwnd, const uint16_t *classList)
{
	Theme *theme;
	int i;
	if (!ThemesOn() || !classList)
		return NULL;
	theme = calloc(1, sizeof(Theme));
	for (i = 0; classList[i] && classList[i] != ';' && i < 31; i++)
		theme->className[i] = (char)classList[i];
	return theme;
}

int CloseThemeData(void *theme)
{
	free(theme);
	return S_OK;
}

static void FillRect(void *g, uint32_t argb, int x, int y, int width, int height)
{
	void *brush;
	GdipCreateSolidFill(argb, &brush);
	GdipFillRectangleI(g, brush, x, y, width, height);
	GdipDeleteBrush(brush);
}

static void Frame(void *g, uint32_t argb, int x, int y, int width, int height)
{
	void *pen;
	GdipCreatePen1(argb, 1, 2 /* UnitPixel */, &pen);
	GdipDrawRectangleI(g, pen, x, y, width - 1, height - 1);
	GdipDeletePen(pen);
}

/* Fill and border colours for the normal, hot, pressed, disabled and default states. */
static const uint32_t fills[] = { 0xFFE1E1E1u, 0xFFE5F1FBu, 0xFFCCE4F7u, 0xFFF4F4F4u, 0xFFE1E1E1u };
static const uint32_t borders[] = { 0xFF707070u, 0xFF3C7FB1u, 0xFF2C628Bu, 0xFFADB2B5u, 0xFF3399FFu };

static int IsDisabledState(const Theme *theme, int part, int state)
{
	if (strcmp(theme->className, "Button") == 0)
		return part == 4 ? state == 2 : part == 3 ? state % 4 == 0 : state == 4;
	return state == 4;
}

int DrawThemeBackground(Theme *theme, void *hdc, int part, int state, const RECT *rect, const RECT *clip)
{
	unsigned int saved;
	int x, y, w, h, look, unlocked;
	if (!theme || !hdc || !rect)
		return E_INVALIDARG;
	unlocked = Unlock(hdc);
	x = rect->left;
	y = rect->top;
	w = rect->right - rect->left;
	h = rect->bottom - rect->top;
	GdipSaveGraphics(hdc, &saved);
	if (clip)
		GdipSetClipRectI(hdc, clip->left, clip->top, clip->right - clip->left, clip->bottom - clip->top, 1 /* CombineModeIntersect */);
	if (strcmp(theme->className, "Button") == 0 && part == 3) {
		/* Check box: a 13-pixel box, with a tick when checked and a square when mixed. */
		int mark = (state - 1) / 4, box = 13;
		void *pen;
		look = IsDisabledState(theme, part, state) ? 3 : (state - 1) % 4;
		y += (h - box) / 2;
		FillRect(hdc, look == 3 ? fills[3] : 0xFFFFFFFFu, x, y, box, box);
		Frame(hdc, borders[look], x, y, box, box);
		if (mark == 1) {
			GdipCreatePen1(look == 3 ? GRAY_TEXT_COLOR : 0xFF202020u, 2, 2, &pen);
			GdipDrawLineI(hdc, pen, x + 3, y + 6, x + 5, y + 9);
			GdipDrawLineI(hdc, pen, x + 5, y + 9, x + 10, y + 3);
			GdipDeletePen(pen);
		} else if (mark == 2) {
			FillRect(hdc, look == 3 ? GRAY_TEXT_COLOR : 0xFF202020u, x + 3, y + 3, box - 6, box - 6);
		}
	} else if (strcmp(theme->className, "Button") == 0 && part == 4) {
		/* Group box: a frame. */
		Frame(hdc, IsDisabledState(theme, part, state) ? borders[3] : 0xFFB0B0B0u, x, y, w, h);
	} else if (strcmp(theme->className, "Tab") == 0) {
		FillRect(hdc, WINDOW_COLOR, x, y, w, h);
		Frame(hdc, 0xFF919B9Cu, x, y, w, h);
	} else {
		/* Any other part: a filled rectangle with a border, plus an arrow on spin buttons. */
		look = state >= 1 && state <= 5 ? state - 1 : 0;
		FillRect(hdc, fills[look], x, y, w, h);
		Frame(hdc, borders[look], x, y, w, h);
		if (look == 4)
			Frame(hdc, borders[look], x + 1, y + 1, w - 2, h - 2);
		if (strcmp(theme->className, "Spin") == 0 && (part == 1 || part == 2)) {
			void *brush;
			int cx = x + w / 2, cy = y + h / 2;
			Point up[] = { { cx - 3, cy + 2 }, { cx + 3, cy + 2 }, { cx, cy - 1 } };
			Point down[] = { { cx - 3, cy - 1 }, { cx + 3, cy - 1 }, { cx, cy + 2 } };
			GdipCreateSolidFill(look == 3 ? GRAY_TEXT_COLOR : 0xFF202020u, &brush);
			GdipFillPolygonI(hdc, brush, part == 1 ? up : down, 3, 0);
			GdipDeleteBrush(brush);
		}
	}
	GdipRestoreGraphics(hdc, saved);
	Relock(hdc, unlocked);
	return S_OK;
}

int DrawThemeParentBackground(void *hwnd, void *hdc, const RECT *rect)
{
	int unlocked;
	if (!hdc || !rect)
		return E_INVALIDARG;
	unlocked = Unlock(hdc);
	FillRect(hdc, WINDOW_COLOR, rect->left, rect->top, rect->right - rect->left, rect->bottom - rect->top);
	Relock(hdc, unlocked);
	return S_OK;
}

int DrawThemeText(Theme *theme, void *hdc, int part, int state, const uint16_t *text, int count, unsigned int flags, unsigned int flags2, const RECT *rect)
{
	int length;
	uint16_t *w;
	RECT r;
	if (!theme || !hdc || !text || !rect)
		return E_INVALIDARG;
	r = *rect;
	w = Utf16Copy(text, count, &length);
	DrawUtf16(hdc, w, length, &r, flags, IsDisabledState(theme, part, state) ? GRAY_TEXT_COLOR : 0xFF000000u, 0);
	free(w);
	return S_OK;
}

/* ---- Windows and common-control messages ---- */

typedef struct {
	int cbSize, uFlags;
	void *hwnd, *uId;
	RECT rect;
	void *hinst;
	char *lpszText;
	void *lParam;
} TOOLINFO;

typedef struct Tool { void *uId; int flags; char *text; struct Tool *next; } Tool;

/* A tool-tip window: its tools, title, icon, whether it is active and where it tracks. */
typedef struct TipWindow {
	void *hwnd;
	Tool *tools;
	char *title;
	int icon, active, trackX, trackY;
	void *tracking;
	struct TipWindow *next;
} TipWindow;

static TipWindow *tipWindows;

static TipWindow *Tip(void *hwnd)
{
	TipWindow *tip;
	for (tip = tipWindows; tip; tip = tip->next)
		if (tip->hwnd == hwnd)
			return tip;
	tip = calloc(1, sizeof(TipWindow));
	tip->hwnd = hwnd;
	tip->active = TRUE;
	tip->next = tipWindows;
	tipWindows = tip;
	return tip;
}

static Tool **FindTool(TipWindow *tip, void *uId)
{
	Tool **tool;
	for (tool = &tip->tools; *tool; tool = &(*tool)->next)
		if ((*tool)->uId == uId)
			return tool;
	return tool;
}

static char *Copy(const char *text)
{
	return text ? strdup(text) : NULL;
}

typedef struct { int cbStruct; const uint16_t *pszTitle, *pszText; int ttiIcon; } EDITBALLOONTIP;

/* The balloon that EM_SHOWBALLOONTIP last showed on an edit window: its title, text and icon. */
typedef struct Balloon {
	void *hwnd;
	uint16_t *title, *text;
	int icon;
	struct Balloon *next;
} Balloon;

static Balloon *balloons;

static Balloon *FindBalloon(void *hwnd)
{
	Balloon *balloon;
	for (balloon = balloons; balloon && balloon->hwnd != hwnd; balloon = balloon->next)
		;
	return balloon;
}

static uint16_t *CopyUtf16(const uint16_t *text)
{
	int length;
	return text ? Utf16Copy(text, -1, &length) : NULL;
}

/* Not a Windows call, which has no message that reads a balloon back: gives the title, text and
 * icon of the balloon last shown on an edit window, or FALSE when none has been. */
int GetEditBalloon(void *hwnd, const uint16_t **title, const uint16_t **text, int *icon)
{
	Balloon *balloon = FindBalloon(hwnd);
	if (!balloon)
		return FALSE;
	*title = balloon->title;
	*text = balloon->text;
	*icon = balloon->icon;
	return TRUE;
}

intptr_t SendMessage(void *hwnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
	TOOLINFO *info = (TOOLINFO *)lParam;
	const EDITBALLOONTIP *balloonTip = (const EDITBALLOONTIP *)lParam;
	Balloon *balloon;
	Tool **tool;
	int count;
	switch (msg) {
	case TTM_ADDTOOL:
		if (!info)
			return FALSE;
		tool = FindTool(Tip(hwnd), info->uId);
		if (!*tool)
			*tool = calloc(1, sizeof(Tool));
		(*tool)->uId = info->uId;
		(*tool)->flags = info->uFlags;
		free((*tool)->text);
		(*tool)->text = Copy(info->lpszText);
		return TRUE;
	case TTM_DELTOOL:
		if (info && *(tool = FindTool(Tip(hwnd), info->uId))) {
			Tool *gone = *tool;
			*tool = gone->next;
			if (Tip(hwnd)->tracking == gone->uId)
				Tip(hwnd)->tracking = NULL;
			free(gone->text);
			free(gone);
		}
		return 0;
	case TTM_SETTOOLINFO:
		if (info && *(tool = FindTool(Tip(hwnd), info->uId))) {
			(*tool)->flags = info->uFlags;
			free((*tool)->text);
			(*tool)->text = Copy(info->lpszText);
		}
		return 0;
	case TTM_GETTOOLCOUNT:
		count = 0;
		for (tool = &Tip(hwnd)->tools; *tool; tool = &(*tool)->next)
			count++;
		return count;
	case TTM_GETCURRENTTOOL:
		/* The tool whose tracking balloon shows, while the tool tip is active. */
		if (!Tip(hwnd)->tracking || !Tip(hwnd)->active)
			return FALSE;
		if (info)
			info->uId = Tip(hwnd)->tracking;
		return TRUE;
	case TTM_SETTITLE:
		free(Tip(hwnd)->title);
		Tip(hwnd)->title = Copy((const char *)lParam);
		Tip(hwnd)->icon = (int)wParam;
		return TRUE;
	case TTM_ACTIVATE:
		Tip(hwnd)->active = (int)wParam != 0;
		return 0;
	case TTM_TRACKPOSITION:
		Tip(hwnd)->trackX = (int16_t)(lParam & 0xFFFF);
		Tip(hwnd)->trackY = (int16_t)((lParam >> 16) & 0xFFFF);
		return 0;
	case TTM_TRACKACTIVATE:
		if (info && *FindTool(Tip(hwnd), info->uId))
			Tip(hwnd)->tracking = (int)wParam ? info->uId : NULL;
		return 0;
	case EM_SHOWBALLOONTIP:
		if (!balloonTip)
			return FALSE;
		if (!(balloon = FindBalloon(hwnd))) {
			balloon = calloc(1, sizeof(Balloon));
			balloon->hwnd = hwnd;
			balloon->next = balloons;
			balloons = balloon;
		}
		free(balloon->title);
		free(balloon->text);
		balloon->title = CopyUtf16(balloonTip->pszTitle);
		balloon->text = CopyUtf16(balloonTip->pszText);
		balloon->icon = balloonTip->ttiIcon;
		return TRUE;
	case EM_SETREADONLY:
		return TRUE;
	default:
		return 0;
	}
}

int SetWindowPos(void *hwnd, void *insertAfter, int x, int y, int cx, int cy, unsigned int flags)
{
	return TRUE;
}

int ClientToScreen(void *hwnd, void *point)
{
	return FALSE;
}

int EnableWindow(void *hwnd, int enable)
{
	return FALSE;
}

int GetWindowText(void *hwnd, char *text, int maxCount)
{
	if (text && maxCount > 0)
		text[0] = 0;
	return 0;
}

int GetComboBoxInfo(void *hwnd, void *info)
{
	return FALSE;
}

int MessageBeep(unsigned int type)
{
	return TRUE;
}
