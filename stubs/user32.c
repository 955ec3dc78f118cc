/* stand-in for the Windows desktop input API (user32) on Linux: injects nothing, writes one line
   per input call to the file named by USER32_LOG (stderr when unset) and reports the process whose
   id stands in the file named by USER32_FOREGROUND as the foreground window */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

typedef struct { int32_t x, y; } POINT;
typedef struct { int32_t left, top, right, bottom; } RECT;

typedef struct {
    uint32_t pointerType, pointerId, frameId, pointerFlags;
    void *sourceDevice, *hwndTarget;
    POINT ptPixelLocation, ptHimetricLocation, ptPixelLocationRaw, ptHimetricLocationRaw;
    uint32_t dwTime, historyCount;
    int32_t InputData;
    uint32_t dwKeyStates;
    uint64_t PerformanceCount;
    int32_t ButtonChangeType;
} POINTER_INFO;

typedef struct {
    POINTER_INFO pointerInfo;
    uint32_t touchFlags, touchMask;
    RECT rcContact, rcContactRaw;
    uint32_t orientation, pressure;
} POINTER_TOUCH_INFO;

static FILE *open_log(void) {
    const char *path = getenv("USER32_LOG");
    return path ? fopen(path, "a") : stderr;
}

static void close_log(FILE *log) {
    if(log != stderr)
        fclose(log);
}

void mouse_event(uint32_t flags, int32_t dx, int32_t dy, int32_t data, uintptr_t extra) {
    FILE *log = open_log();
    if(!log)
        return;
    fprintf(log, "mouse_event flags=0x%x dx=%d dy=%d data=%d\n", flags, dx, dy, data);
    close_log(log);
}

void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, uintptr_t extra) {
    FILE *log = open_log();
    if(!log)
        return;
    fprintf(log, "keybd_event vk=0x%02x flags=0x%x\n", vk, flags);
    close_log(log);
}

int InitializeTouchInjection(uint32_t maxcount, uint32_t mode) {
    FILE *log = open_log();
    if(!log)
        return 0;
    fprintf(log, "InitializeTouchInjection max=%u mode=%u\n", maxcount, mode);
    close_log(log);
    return 1;
}

int InjectTouchInput(uint32_t count, const POINTER_TOUCH_INFO *contacts) {
    FILE *log = open_log();
    if(!log)
        return 0;
    fprintf(log, "InjectTouchInput count=%u", count);
    for(uint32_t index = 0; index < count; ++index)
        fprintf(log, " [id=%u flags=0x%x x=%d y=%d pressure=%u]", contacts[index].pointerInfo.pointerId, contacts[index].pointerInfo.pointerFlags,
                contacts[index].pointerInfo.ptPixelLocation.x, contacts[index].pointerInfo.ptPixelLocation.y, contacts[index].pressure);
    fprintf(log, "\n");
    close_log(log);
    return 1;
}

void *GetForegroundWindow(void) {
    const char *path = getenv("USER32_FOREGROUND");
    FILE *file = path ? fopen(path, "r") : NULL;
    long pid = 0;
    if(file) {
        if(fscanf(file, "%ld", &pid) != 1)
            pid = 0;
        fclose(file);
    }
    return (void *)(intptr_t)pid;
}

uint32_t GetWindowThreadProcessId(void *window, uint32_t *pid) {
    if(pid)
        *pid = (uint32_t)(intptr_t)window;
    return window ? 1 : 0;
}
