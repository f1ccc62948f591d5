/* Stand-in for Windows' user32: MapVirtualKey (virtual key to scan code, set 1, US layout) and
   SendInput, which prints each keyboard input it takes instead of handing it to Windows. As Windows does,
   it takes an input with KEYEVENTF_UNICODE as the character in its scan field, whatever its virtual key. */
#include <stdint.h>
#include <stdio.h>

#define INPUT_KEYBOARD 1
#define KEYEVENTF_KEYUP 0x0002
#define KEYEVENTF_UNICODE 0x0004
#define MAPVK_VK_TO_VSC 0

typedef struct { uint16_t vk, scan; uint32_t flags, time; void *extra_info; } KEYBDINPUT;
typedef struct { int32_t x, y; uint32_t mouse_data, flags, time; void *extra_info; } MOUSEINPUT;
typedef struct { uint32_t type; union { KEYBDINPUT keyboard; MOUSEINPUT mouse; } data; } INPUT;

static const unsigned char letters[26] = { 0x1E, 0x30, 0x2E, 0x20, 0x12, 0x21, 0x22, 0x23, 0x17, 0x24, 0x25, 0x26,
    0x32, 0x31, 0x18, 0x19, 0x10, 0x13, 0x1F, 0x14, 0x16, 0x2F, 0x11, 0x2D, 0x15, 0x2C };
static const unsigned char digits[10] = { 0x0B, 0x02, 0x03, 0x04, 0x05, 0x06, 0x07, 0x08, 0x09, 0x0A };
static const unsigned char functions[12] = { 0x3B, 0x3C, 0x3D, 0x3E, 0x3F, 0x40, 0x41, 0x42, 0x43, 0x44, 0x57, 0x58 };
/* Pairs of virtual key and scan code: Backspace, Tab, Enter, Shift, Ctrl, Alt, Escape, Space, Page Up,
   Page Down, End, Home, the arrows, Insert, Delete, then left and right Shift, Ctrl and Alt. */
static const unsigned char others[][2] = { { 0x08, 0x0E }, { 0x09, 0x0F }, { 0x0D, 0x1C }, { 0x10, 0x2A },
    { 0x11, 0x1D }, { 0x12, 0x38 }, { 0x1B, 0x01 }, { 0x20, 0x39 }, { 0x21, 0x49 }, { 0x22, 0x51 }, { 0x23, 0x4F },
    { 0x24, 0x47 }, { 0x25, 0x4B }, { 0x26, 0x48 }, { 0x27, 0x4D }, { 0x28, 0x50 }, { 0x2D, 0x52 }, { 0x2E, 0x53 },
    { 0xA0, 0x2A }, { 0xA1, 0x36 }, { 0xA2, 0x1D }, { 0xA3, 0x1D }, { 0xA4, 0x38 }, { 0xA5, 0x38 } };

unsigned int MapVirtualKey(int code, int map_type)
{
    if (map_type != MAPVK_VK_TO_VSC)
        return 0;
    if (code >= 'A' && code <= 'Z')
        return letters[code - 'A'];
    if (code >= '0' && code <= '9')
        return digits[code - '0'];
    if (code >= 0x70 && code <= 0x7B) /* F1 to F12 */
        return functions[code - 0x70];
    for (size_t i = 0; i < sizeof others / sizeof others[0]; i++)
        if (others[i][0] == code)
            return others[i][1];
    return 0;
}

unsigned int SendInput(unsigned int count, const INPUT *inputs, int size)
{
    if (size != (int)sizeof(INPUT))
        return 0;
    for (unsigned int i = 0; i < count; i++) {
        const KEYBDINPUT *key = &inputs[i].data.keyboard;
        if (inputs[i].type != INPUT_KEYBOARD)
            continue;
        if (key->flags & KEYEVENTF_UNICODE)
            printf("SendInput: character 0x%04X ", key->scan);
        else
            printf("SendInput: vk 0x%02X scan 0x%02X ", key->vk, key->scan);
        puts((key->flags & KEYEVENTF_KEYUP) ? "up" : "down");
    }
    fflush(stdout);
    return count;
}
