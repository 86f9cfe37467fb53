/*
 * Stand-in for the Windows DLLs that the program calls through DllImport, for
 * running under Mono: uxtheme!SetWindowTheme and user32!SendMessage do nothing
 * and answer 0; kernel32's LoadLibraryEx (as a data file), FindResource,
 * LoadResource, SizeofResource, LockResource, FreeResource and FreeLibrary read
 * the resources of a PE file. The program's .exe.config maps the DLL names to
 * this library.
 */

#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

/* A PE file loaded as data: its bytes and where its section table is. */
typedef struct {
    unsigned char *data;
    size_t size;
    size_t sections;
    unsigned nsections;
} Module;

int32_t SetWindowTheme(void *hwnd, const uint16_t *subAppName, const uint16_t *subIdList)
{
    return 0;
}

void *SendMessage(void *hwnd, uint32_t msg, void *wparam, void *lparam)
{
    return NULL;
}

/* The bytes at offset..offset+length of the file, or NULL if they run past its end. */
static unsigned char *at(Module *m, size_t offset, size_t length)
{
    if (offset > m->size || length > m->size - offset)
        return NULL;
    return m->data + offset;
}

static uint16_t u16(const unsigned char *p)
{
    return p[0] | p[1] << 8;
}

static uint32_t u32(const unsigned char *p)
{
    return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24;
}

/* The file offset of a relative virtual address, found through the section table; 0 if none. */
static size_t rva_to_offset(Module *m, uint32_t rva)
{
    unsigned i;
    for (i = 0; i < m->nsections; i++) {
        unsigned char *s = m->data + m->sections + i * 40;
        uint32_t virtualSize = u32(s + 8), address = u32(s + 12);
        uint32_t rawSize = u32(s + 16), rawOffset = u32(s + 20);
        uint32_t extent = virtualSize > rawSize ? virtualSize : rawSize;
        if (rva >= address && rva - address < extent)
            return rawOffset + (rva - address);
    }
    return 0;
}

static FILE *open_file(const char *path)
{
    FILE *f = fopen(path, "rb");
    if (f == NULL) {
        char *copy = strdup(path), *c;
        for (c = copy; *c; c++)
            if (*c == '\\')
                *c = '/';
        f = fopen(copy, "rb");
        free(copy);
    }
    return f;
}

void *LoadLibraryEx(const char *fileName, void *file, uint32_t flags)
{
    Module *m = calloc(1, sizeof(Module));
    FILE *f = open_file(fileName);
    long size;
    unsigned char *pe;

    if (f == NULL || fseek(f, 0, SEEK_END) != 0 || (size = ftell(f)) <= 0)
        goto fail;
    m->size = size;
    m->data = malloc(m->size);
    rewind(f);
    if (m->data == NULL || fread(m->data, 1, m->size, f) != m->size)
        goto fail;
    fclose(f);
    f = NULL;

    /* "MZ", then at 0x3C the offset of "PE\0\0" and the COFF header. */
    if (at(m, 0, 0x40) == NULL || memcmp(m->data, "MZ", 2) != 0)
        goto fail;
    pe = at(m, u32(m->data + 0x3C), 24);
    if (pe == NULL || memcmp(pe, "PE\0\0", 4) != 0)
        goto fail;
    m->nsections = u16(pe + 6);
    m->sections = (pe - m->data) + 24 + u16(pe + 20);
    if (at(m, m->sections, m->nsections * 40) == NULL)
        goto fail;
    return m;

fail:
    if (f != NULL)
        fclose(f);
    free(m->data);
    free(m);
    return NULL;
}

/*
 * The entry with the given integer id in the resource directory at offset dir, or with
 * id < 0 the first entry; answers its OffsetToData field, or 0 if there is none.
 */
static uint32_t find_entry(Module *m, size_t dir, int id)
{
    unsigned char *d = at(m, dir, 16), *e;
    unsigned named, ids, i;
    if (d == NULL)
        return 0;
    named = u16(d + 12);
    ids = u16(d + 14);
    /* Named entries come first, then those with integer ids. */
    for (i = 0; i < named + ids; i++) {
        e = at(m, dir + 16 + i * 8, 8);
        if (e == NULL)
            return 0;
        if (id < 0 || (i >= named && u32(e) == (uint32_t)id))
            return u32(e + 4);
    }
    return 0;
}

/* Answers a pointer to the resource's data entry (OffsetToData, Size, CodePage, Reserved). */
void *FindResource(void *module, int32_t name, int32_t type)
{
    Module *m = module;
    unsigned char *pe = m->data + u32(m->data + 0x3C);
    unsigned char *optional = pe + 24;
    unsigned optionalSize = u16(pe + 20);
    size_t directory, rsrc;
    uint32_t entry;

    /* Data directory entry 2 (resources) in a PE32 or PE32+ optional header. */
    if (optionalSize >= 2 && u16(optional) == 0x10b)
        directory = 96 + 2 * 8;
    else if (optionalSize >= 2 && u16(optional) == 0x20b)
        directory = 112 + 2 * 8;
    else
        return NULL;
    if (optionalSize < directory + 8 || u32(optional + directory) == 0)
        return NULL;
    rsrc = rva_to_offset(m, u32(optional + directory));
    if (rsrc == 0)
        return NULL;

    /* Type, then name, then language (the first); offsets with the high bit set are subdirectories. */
    entry = find_entry(m, rsrc, type);
    if (!(entry & 0x80000000))
        return NULL;
    entry = find_entry(m, rsrc + (entry & 0x7FFFFFFF), name);
    if (!(entry & 0x80000000))
        return NULL;
    entry = find_entry(m, rsrc + (entry & 0x7FFFFFFF), -1);
    if (entry == 0 || entry & 0x80000000)
        return NULL;
    return at(m, rsrc + entry, 16);
}

void *LoadResource(void *module, void *resInfo)
{
    Module *m = module;
    size_t offset = rva_to_offset(m, u32(resInfo));
    if (offset == 0)
        return NULL;
    return at(m, offset, u32((unsigned char *)resInfo + 4));
}

uint32_t SizeofResource(void *module, void *resInfo)
{
    return u32((unsigned char *)resInfo + 4);
}

void *LockResource(void *global)
{
    return global;
}

void *FreeResource(void *global)
{
    return NULL;
}

void *FreeLibrary(void *module)
{
    Module *m = module;
    free(m->data);
    free(m);
    return (void *)1;
}
