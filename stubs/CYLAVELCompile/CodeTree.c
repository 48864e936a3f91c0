/*
 * Stand-in for the ladder-to-instruction-list pass (Dll_CodeTree) of the maker's compiler
 * CYLAVELCompile.dll, which cannot be had. A whole ladder compiler would outgrow its callers,
 * so this is a plain stand-in: it handles a rung whose cells form one series path (a first
 * contact, further contacts in series, then one output or function cell with its operands;
 * a rung-ending instruction such as END may stand alone). For any other shape, parallel
 * branches among them, it returns one "ERROR ..." line, which the caller reports.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "CYLAVELCompile.h"

/* One line of the result, as ConvertParam.cs reads it: pILInf and CTRetStruct. */
typedef struct { int row, col, inst_length; char *inst_code; } ILInf;
typedef struct RetNode { ILInf *node; struct RetNode *next; } RetNode;

/* The result stays valid until the next call, which reuses it. */
static ILInf *lines;
static RetNode *nodes;
static char (*texts)[96];
static int capacity, count;

static void emit(int row, int col, int length, const char *text)
{
    if (count == capacity) {
        capacity = capacity ? 2 * capacity : 64;
        lines = realloc(lines, capacity * sizeof *lines);
        nodes = realloc(nodes, capacity * sizeof *nodes);
        texts = realloc(texts, capacity * sizeof *texts);
    }
    lines[count].row = row;
    lines[count].col = col;
    lines[count].inst_length = length;
    snprintf(texts[count], sizeof texts[count], "%s", text);
    count++;
}

static const Device *device_by_relay(int relay)
{
    int i;
    for (i = 0; devices[i].name; i++)
        if (devices[i].relay == relay)
            return &devices[i];
    return NULL;
}

/* Text of the device in a contact, coil or operand cell: "D10", "D10V1", "K4M0". */
static int cell_device(const unsigned char *c, char *out)
{
    const Device *d = device_by_relay(c[2] & 0xEF);
    int n = 0;
    if (!d)
        return 0;
    if ((c[1] & 0xE0) == 0x80 && (c[1] & 0x0F) && (d->type == OPD_X || d->type == OPD_Y || d->type == OPD_M))
        n = sprintf(out, "K%d", c[1] & 0x0F);
    n += sprintf(out + n, "%s%u", d->name, c[3] | c[4] << 8);
    if (c[0] & 0x80)
        sprintf(out + n, "Z%d", c[5]);
    else if (c[0] & 0x40)
        sprintf(out + n, "V%d", c[5]);
    return 1;
}

/* Text of the operand in cell c; a constant's high half is in the 0x90 cell after it. */
static int cell_operand(const unsigned char *c, const unsigned char *next, char *out)
{
    int relay = c[2] & 0xEF;
    unsigned v = c[3] | c[4] << 8;
    float f;
    if (relay == 4 || relay == 3) {
        if (next && (next[1] & 0xF0) == 0x90)
            v |= (unsigned)(next[3] | next[4] << 8) << 16;
        else if (relay == 4)
            v = (unsigned)(short)v;
        memcpy(&f, &v, 4);
        if (relay == 3)
            sprintf(out, "F%.9g", f);
        else
            sprintf(out, "K%d", (int)v);
        return 1;
    }
    if (relay == 0 && (c[0] & 0x20)) {
        sprintf(out, "%u", v);
        return 1;
    }
    return cell_device(c, out);
}

static int is_contact(int kind)
{
    return kind == 0x10 || kind == 0x20 || kind == 0xB0 || kind == 0xC0;
}

/* The mnemonic of a contact or compare at the start of the path or in series after it. */
static const char *series_name(const unsigned char *c, int first)
{
    static const char *contacts[] = { "LD", "LDI", "LDP", "LDF", "AND", "ANI", "ANDP", "ANDF" };
    const Instr *in;
    int kind = c[1] & 0xF0;
    if (kind != 0xE0)
        return contacts[(first ? 0 : 4) + (kind == 0x20 ? 1 : kind == 0xB0 ? 2 : kind == 0xC0 ? 3 : 0)];
    in = instr_by_code(c[3] | c[4] << 8);
    if (!in || in->idx < 84 || in->idx > 119)
        return NULL;
    return instr_by_index((first ? 84 : 96) + (in->idx - 84) % 12)->name;
}

/* Appends the operand cells that follow the cell at x to line; returns the offset after them. */
static int add_operands(const unsigned char *row, int x, int width, char *line)
{
    char text[40];
    for (x += 7; x < width && ((row[x + 1] & 0xF0) == 0x80 || (row[x + 1] & 0xF0) == 0x90); x += 7) {
        if ((row[x + 1] & 0xF0) == 0x90)
            continue;
        if (!cell_operand(row + x, x + 7 < width ? row + x + 7 : NULL, text))
            return -1;
        strcat(line, " ");
        strcat(line, text);
    }
    return x;
}

static int line_length(const char *line)
{
    const Instr *in = instr_by_name(line, (int)strcspn(line, " "));
    return in ? instr_len(in) : 0;
}

static RetNode *result(void)
{
    int i;
    for (i = 0; i < count; i++) {
        lines[i].inst_code = texts[i];
        nodes[i].node = &lines[i];
        nodes[i].next = i + 1 < count ? &nodes[i + 1] : NULL;
    }
    return count ? nodes : NULL;
}

static RetNode *error(int row, int x, const char *why, int *err)
{
    count = 0;
    emit(row + x / 105, x % 105 / 7 + 1, 0, why);
    *err = 1;
    return result();
}

/*
 * Compiles the block in mem (rows of width bytes, cells of 7 bytes; the block's first row is
 * ladder row start_row) into instruction-list lines with their ladder row and 1-based column.
 * plabel >= 0 puts that P label in front. An empty block gives no line.
 */
RetNode *Dll_CodeTree(const unsigned char *mem, int width, int start_row, int plabel, int ilabel,
                      int *err, int ladmemline)
{
    char line[96], text[40];
    const char *name;
    const Instr *in;
    int x, h, kind, first = 1, rows = ladmemline * 105 / width, r;
    (void)ilabel;
    count = 0;
    for (r = 1; r < rows; r++)
        for (x = 0; x < width; x++)
            if (mem[r * width + x])
                return error(start_row + r, x - x % 7, "ERROR parallel branch", err);
    if (plabel >= 0) {
        sprintf(line, "P%d", plabel);
        emit(start_row, 1, line_length("P"), line);
    }
    for (x = 0; x < width && !mem[x]; x++)
        ;
    if (x == width)
        return result();
    for (x = 0; x < width; x += 7) {
        const unsigned char *c = mem + x;
        kind = c[1] & 0xF0;
        h = x;
        if (kind == 0x50 || kind == 0x60 || kind == 0x70)
            continue;
        if (is_contact(kind) || kind == 0xE0) {
            if (!(name = series_name(c, first)))
                return error(start_row, x, "ERROR unknown compare", err);
            strcpy(line, name);
            if (kind == 0xE0) {
                if ((x = add_operands(mem, h, width, line) - 7) < 0)
                    return error(start_row, h, "ERROR bad operand", err);
            } else if (!cell_device(c, text)) {
                return error(start_row, x, "ERROR bad operand", err);
            } else {
                strcat(strcat(line, " "), text);
            }
        } else if (kind == 0xD0 || kind == 0xF0) {
            if (first)
                return error(start_row, x, "ERROR no contact", err);
            strcpy(line, kind == 0xD0 ? "INV" : c[3] == 1 ? "NP" : "PN");
        } else if (kind == 0x30 || kind == 0x40) {
            break;
        } else {
            return error(start_row, x, kind ? "ERROR unknown cell" : "ERROR open circuit", err);
        }
        emit(start_row + h / 105, h % 105 / 7 + 1, line_length(line), line);
        first = 0;
    }
    if (x >= width)
        return error(start_row, 0, "ERROR no output", err);
    if (kind == 0x30) {
        strcpy(line, "OUT ");
        if (!cell_device(mem + x, line + 4))
            return error(start_row, x, "ERROR bad operand", err);
        r = x + 7;
    } else {
        in = instr_by_code(mem[x + 3] | mem[x + 4] << 8);
        if (!in)
            return error(start_row, x, "ERROR unknown instruction", err);
        if (first && !(in->idx == 18 || in->idx == 19 || (in->idx >= 26 && in->idx <= 32)))
            return error(start_row, x, "ERROR no contact", err);
        strcpy(line, in->name);
        if ((r = add_operands(mem, x, width, line)) < 0)
            return error(start_row, x, "ERROR bad operand", err);
    }
    for (; r < width; r++)
        if (mem[r])
            return error(start_row, r - r % 7, "ERROR cell after the output", err);
    emit(start_row + x / 105, x % 105 / 7 + 1, line_length(line), line);
    return result();
}
