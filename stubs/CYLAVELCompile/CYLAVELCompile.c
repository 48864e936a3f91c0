/*
 * Stand-in for the maker's native compiler CYLAVELCompile.dll, which cannot be had.
 * Written from the program's callers: one instruction table and one device table answer
 * the table lookups and token checks, and drive the one-line assembler Dll_InputCodeTest.
 * The ladder-to-instruction-list pass Dll_CodeTree is in CodeTree.c.
 * Only the functions the program calls are here.
 *
 * Code of an instruction: opcode word, then for n operands n x {device type, value} and
 * per operand the words its form keeps: {VZ, K} as a rule. VZ: bit 15 = indexed, 0xC000 = Z,
 * 0x8000 = V, low byte = register. K: bit 15 = Kn, digits in the low nibble. A 32-bit or float
 * constant has type K, value K (0x200) or F (0x201) and its low and high halves in VZ and K.
 * Bit instructions carry the device type in the opcode's low byte and the number at 2.
 */
#include <ctype.h>
#include <stdlib.h>
#include <string.h>
#include "CYLAVELCompile.h"

/* Prefix, device type, highest number (the lowest is 0) and the relay-name byte of a ladder
   cell. Longer prefixes come first, so that "DX1" is not read as D. */
const Device devices[] = {
    { "DAI", OPD_DAI, 47, 36 }, { "DAO", OPD_DAO, 47, 37 }, { "DX", OPD_DX, 255, 34 },
    { "DY", OPD_DY, 255, 35 }, { "X", OPD_X, 511, 9 }, { "Y", OPD_Y, 511, 10 },
    { "M", OPD_M, 3071, 5 }, { "T", OPD_T, 255, 7 }, { "C", OPD_C, 77, 1 },
    { "D", OPD_D, 1535, 2 }, { "V", OPD_V, 7, 8 }, { "Z", OPD_Z, 7, 11 },
    { "P", OPD_P, 255, 12 }, { "N", OPD_N, 7, 13 }, { "R", OPD_R, 255, 32 },
    { "W", OPD_W, 255, 33 }, { NULL, 0, 0, 0 }
};

#define DV(t) (1u << (t))
#define CONTACT (DV(OPD_X) | DV(OPD_Y) | DV(OPD_M) | DV(OPD_T) | DV(OPD_C) | DV(OPD_DX) | DV(OPD_DY))
#define COIL (DV(OPD_Y) | DV(OPD_M) | DV(OPD_DY))
#define RESET (COIL | DV(OPD_T) | DV(OPD_C) | DV(OPD_D))
#define PULSE (DV(OPD_Y) | DV(OPD_M))
#define WORDS (DV(OPD_T) | DV(OPD_C) | DV(OPD_D) | DV(OPD_V) | DV(OPD_Z) | DV(OPD_R) | DV(OPD_W) \
               | DV(OPD_DAI) | DV(OPD_DAO))
#define WORDS32 (DV(OPD_C) | DV(OPD_D) | DV(OPD_R) | DV(OPD_W))

enum { A_K = 1, A_F = 2, A_KNX = 4, A_KNYM = 8, A_IDX = 16, A_32 = 32 };

typedef struct { char code; unsigned devs; int flags; } OpClass;

/* Operand classes, named by the letters of the table's operand strings. */
static const OpClass classes[] = {
    { 's', WORDS, A_K | A_KNX | A_KNYM | A_IDX },              /* 16-bit source */
    { 'd', WORDS & ~DV(OPD_DAI), A_KNYM | A_IDX },             /* 16-bit destination */
    { 'n', WORDS, A_K | A_IDX },                               /* source without Kn */
    { 'v', WORDS, A_IDX },                                     /* word device */
    { 'w', WORDS & ~(DV(OPD_V) | DV(OPD_Z)), A_K },            /* word or constant, no index */
    { 'k', 0, A_K },                                           /* 16-bit constant */
    { 'S', WORDS32, A_K | A_KNX | A_KNYM | A_IDX | A_32 },     /* 32-bit source */
    { 'D', WORDS32, A_KNYM | A_IDX | A_32 },                   /* 32-bit destination */
    { 'N', WORDS32, A_IDX | A_32 },                            /* 32-bit word device */
    { 'F', WORDS32, A_K | A_F | A_KNX | A_KNYM | A_IDX | A_32 }, /* 32-bit or float source */
    { 'f', DV(OPD_D), A_F | A_IDX | A_32 },                    /* float source */
    { 'g', DV(OPD_D), A_IDX | A_32 },                          /* float destination */
    { 'b', PULSE, A_IDX },                                     /* bit destination */
    { 'r', DV(OPD_X) | DV(OPD_Y), 0 },                         /* inputs or outputs */
    { 'z', PULSE | DV(OPD_T) | DV(OPD_C) | DV(OPD_D), A_IDX }, /* range to reset */
    { 'x', PULSE | DV(OPD_X) | DV(OPD_T) | DV(OPD_C) | DV(OPD_D), A_IDX }, /* bits or words */
    { 0, 0, 0 }
};

#define I(name, idx, form, wide, opcmd, ops, slots, devs, fam) \
    { name, idx, form, wide, fam, opcmd, ops, slots, devs }
#define B(name, idx, wide, opcmd, devs) I(name, idx, F_BIT, wide, opcmd, NULL, NULL, devs, 0)
#define O(name, idx, opcmd) I(name, idx, F_NONE, 1, opcmd, NULL, NULL, 0, 0)
#define S(name, idx, wide, opcmd, ops) I(name, idx, F_STD, wide, opcmd, ops, NULL, 0, 0)

/* The instruction table: mnemonic, command index (TCmdSet), form, width byte (cells of the
   16-bit form; 0x10 = 32-bit), op-command (OP_CMD), operand classes, words kept per operand
   after the type/value pairs (default 2: VZ and K), devices of a bit instruction and the
   opcode's high byte (default command index + 1). */
const Instr instrs[] = {
    B("LD", 0, 1, 1, CONTACT), B("LDI", 1, 1, 2, CONTACT), B("AND", 2, 1, 3, CONTACT),
    B("ANI", 3, 1, 4, CONTACT), B("OR", 4, 1, 5, CONTACT), B("ORI", 5, 1, 6, CONTACT),
    B("OUT", 6, 1, 7, COIL), B("SET", 7, 2, 8, COIL),
    I("P", 8, F_P, 1, 9, NULL, NULL, 0, 0),
    O("ANB", 10, 10), O("ORB", 11, 11), O("MPS", 12, 12), O("MRD", 13, 13), O("MPP", 14, 14),
    O("INV", 15, 16), I("NOP", 16, F_NOP, 1, 15, NULL, NULL, 0, 0),
    I("MC", 17, F_MC, 2, 17, NULL, NULL, 0, 0), I("MCR", 18, F_MC, 2, 18, NULL, NULL, 0, 0),
    S("FOR", 19, 2, 19, "s"), B("RST", 20, 2, 23, RESET),
    I("TMR", 21, F_TMR, 3, 20, NULL, NULL, 0, 0xD9), I("CNT", 22, F_TMR, 3, 21, NULL, NULL, 0, 0xDB),
    I("DCNT", 23, F_DCNT, 0x13, 22, NULL, NULL, 0, 0xDD),
    B("PLS", 24, 2, 24, PULSE), B("PLF", 25, 2, 25, PULSE),
    O("NEXT", 26, 26), O("EI", 27, 27), O("DI", 28, 29), O("SRET", 29, 30),
    I("END", 30, F_NONE, 1, 28, NULL, NULL, 0, 0xEA), O("IRET", 31, 31), O("MRET", 32, 32),
    S("MOV", 33, 3, 33, "sd"), S("DMOV", 34, 0x13, 34, "FD"), S("CML", 35, 3, 35, "sd"),
    S("DCML", 36, 0x13, 36, "SD"), S("BCD", 37, 3, 37, "nv"), S("DBCD", 38, 0x13, 38, "NN"),
    S("BIN", 39, 3, 39, "nv"), S("DBIN", 40, 0x13, 40, "NN"),
    I("CALL", 41, F_CALL, 2, 41, NULL, NULL, 0, 0), I("LAUNCH", 42, F_LAUNCH, 3, 0x7F, NULL, NULL, 0, 0),
    I("CJ", 43, F_CJ, 2, 43, NULL, NULL, 0, 0),
    S("ADD", 44, 4, 44, "ssd"), S("SUB", 45, 4, 45, "ssd"), S("MUL", 46, 4, 46, "ssd"),
    S("DIV", 47, 4, 47, "ssd"), S("DADD", 48, 0x14, 48, "SSD"), S("DSUB", 49, 0x14, 49, "SSD"),
    S("DMUL", 50, 0x14, 50, "SSD"), S("DDIV", 51, 0x14, 51, "SSD"),
    S("WAND", 52, 4, 52, "ssd"), S("WOR", 53, 4, 53, "ssd"), S("WXOR", 54, 4, 54, "ssd"),
    S("DWAND", 55, 0x14, 55, "SSD"), S("DWOR", 56, 0x14, 56, "SSD"), S("DWXOR", 57, 0x14, 57, "SSD"),
    S("INC", 58, 2, 58, "d"), S("DEC", 59, 2, 59, "d"), S("DINC", 60, 0x12, 60, "D"),
    S("DDEC", 61, 0x12, 61, "D"), S("NEG", 62, 2, 62, "d"), S("DNEG", 63, 0x12, 63, "D"),
    I("ROR", 64, F_RK, 3, 100, "dk", NULL, 0, 0), I("ROL", 65, F_RK, 3, 101, "dk", NULL, 0, 0),
    I("DROR", 66, F_RK, 0x13, 102, "Dk", NULL, 0, 0), I("DROL", 67, F_RK, 0x13, 103, "Dk", NULL, 0, 0),
    I("REF", 68, F_RK, 3, 104, "rk", NULL, 0, 0), S("ALT", 69, 2, 105, "b"),
    I("ZRST", 70, F_STD, 3, 106, "zz", "11", 0, 0), I("DECO", 71, F_STD, 4, 107, "xxk", "110", 0, 0),
    I("ENCO", 72, F_STD, 4, 108, "xxk", "110", 0, 0), I("BON", 73, F_STD, 4, 109, "sbk", "210", 0, 0),
    I("DBON", 74, F_STD, 0x14, 110, "Sbk", "210", 0, 0),
    S("FADD", 75, 0x14, 111, "ffg"), S("FSUB", 76, 0x14, 112, "ffg"), S("FMUL", 77, 0x14, 113, "ffg"),
    B("LDP", 78, 1, 114, CONTACT), B("LDF", 79, 1, 115, CONTACT), B("ANDP", 80, 1, 116, CONTACT),
    B("ANDF", 81, 1, 117, CONTACT), B("ORP", 82, 1, 118, CONTACT), B("ORF", 83, 1, 119, CONTACT),
    S("LD=", 84, 3, 64, "ss"), S("DLD=", 85, 0x13, 82, "SS"), S("LD>", 86, 3, 65, "ss"),
    S("DLD>", 87, 0x13, 83, "SS"), S("LD<", 88, 3, 66, "ss"), S("DLD<", 89, 0x13, 84, "SS"),
    S("LD<>", 90, 3, 67, "ss"), S("DLD<>", 91, 0x13, 85, "SS"), S("LD<=", 92, 3, 68, "ss"),
    S("DLD<=", 93, 0x13, 86, "SS"), S("LD>=", 94, 3, 69, "ss"), S("DLD>=", 95, 0x13, 87, "SS"),
    S("AND=", 96, 3, 70, "ss"), S("DAND=", 97, 0x13, 88, "SS"), S("AND>", 98, 3, 71, "ss"),
    S("DAND>", 99, 0x13, 89, "SS"), S("AND<", 100, 3, 72, "ss"), S("DAND<", 101, 0x13, 90, "SS"),
    S("AND<>", 102, 3, 73, "ss"), S("DAND<>", 103, 0x13, 91, "SS"), S("AND<=", 104, 3, 74, "ss"),
    S("DAND<=", 105, 0x13, 92, "SS"), S("AND>=", 106, 3, 75, "ss"), S("DAND>=", 107, 0x13, 93, "SS"),
    S("OR=", 108, 3, 76, "ss"), S("DOR=", 109, 0x13, 94, "SS"), S("OR>", 110, 3, 77, "ss"),
    S("DOR>", 111, 0x13, 95, "SS"), S("OR<", 112, 3, 78, "ss"), S("DOR<", 113, 0x13, 96, "SS"),
    S("OR<>", 114, 3, 79, "ss"), S("DOR<>", 115, 0x13, 97, "SS"), S("OR<=", 116, 3, 80, "ss"),
    S("DOR<=", 117, 0x13, 98, "SS"), S("OR>=", 118, 3, 81, "ss"), S("DOR>=", 119, 0x13, 99, "SS"),
    S("FDIV", 122, 0x14, 120, "ffg"), S("FCMP", 123, 0x14, 121, "ffb"), S("FINT", 124, 0x13, 122, "fN"),
    S("FRAD", 125, 0x13, 123, "fg"), S("FDEG", 126, 0x13, 124, "fg"), S("FDOT", 127, 0x13, 125, "Sg"),
    S("FSIN", 128, 0x13, 126, "fg"), S("FCOS", 129, 0x13, 128, "fg"), S("FTAN", 130, 0x13, 129, "fg"),
    S("FASIN", 139, 0x13, 130, "fg"), S("FACOS", 140, 0x13, 131, "fg"), S("FATAN", 141, 0x13, 132, "fg"),
    S("FSQR", 142, 0x13, 133, "fg"), I("BMOV", 144, F_STD, 4, 134, "sdk", "220", 0, 0),
    S("RSVP", 145, 0x14, 135, "vvN"), S("WSVP", 146, 0x14, 136, "vvS"),
    O("NP", 147, 137), O("PN", 148, 138),
    I("FMOV", 149, F_STD, 4, 139, "sdk", "220", 0, 0), I("DFMOV", 150, F_STD, 0x14, 140, "FDk", "220", 0, 0),
    I("CKFZ", 151, F_STD, 3, 141, "ww", "00", 0, 0), I("PID", 152, F_STD, 5, 142, "wwww", "0000", 0, 0),
    I("HOME", 153, F_STD, 4, 143, "sww", "100", 0, 0),
    { NULL, 0, 0, 0, 0, 0, NULL, NULL, 0 }
};

static int family(const Instr *in)
{
    return in->fam ? in->fam : in->idx + 1;
}

static const char *slots_of(const Instr *in)
{
    return in->slots ? in->slots : "2222";
}

int instr_len(const Instr *in)
{
    int n, len;
    switch (in->form) {
    case F_NONE: case F_NOP: return 2;
    case F_TMR: return 6;
    case F_DCNT: case F_CJ: case F_CALL: return 8;
    case F_LAUNCH: case F_RK: return 12;
    case F_STD:
        n = (int)strlen(in->ops);
        len = 2 + 4 * n;
        while (n--)
            len += 2 * (slots_of(in)[n] - '0');
        return len;
    default: return 4;
    }
}

/* Row of each opcode word plus one; 0 = no instruction. */
static short opmap[65536];

static void build_map(void)
{
    static int built;
    int r, dev;
    if (built)
        return;
    built = 1;
    for (r = 0; instrs[r].name; r++) {
        const Instr *in = &instrs[r];
        int op = family(in) << 8;
        if (in->form == F_NOP)
            op = 0;
        opmap[op] = (short)(r + 1);
        if (in->form == F_TMR || in->form == F_DCNT)
            opmap[op + 0x100] = (short)(r + 1);
        for (dev = 1; in->form == F_BIT && dev <= OPD_DAO; dev++)
            if (in->devs & DV(dev))
                opmap[op | dev] = (short)(r + 1);
    }
}

const Instr *instr_by_code(int op)
{
    build_map();
    if (op < 0 || op > 0xFFFF || !opmap[op])
        return NULL;
    return &instrs[opmap[op] - 1];
}

const Instr *instr_by_name(const char *name, int len)
{
    int r;
    for (r = 0; instrs[r].name; r++)
        if ((int)strlen(instrs[r].name) == len && strncmp(instrs[r].name, name, len) == 0)
            return &instrs[r];
    return NULL;
}

const Instr *instr_by_index(int idx)
{
    int r;
    for (r = 0; instrs[r].name; r++)
        if (instrs[r].idx == idx)
            return &instrs[r];
    return NULL;
}

const Device *device_by_type(int type)
{
    int i;
    for (i = 0; devices[i].name; i++)
        if (devices[i].type == type)
            return &devices[i];
    return NULL;
}

/* Device type carried by an opcode: a bit instruction's device, K or D for the two forms of
   TMR, CNT and DCNT; -1 for the rest. */
static int opcode_device(const Instr *in, int op)
{
    if (in->form == F_BIT)
        return op & 0xFF;
    if (in->form == F_TMR || in->form == F_DCNT)
        return (op >> 8) == family(in) ? OPD_K : OPD_D;
    return -1;
}

/* ---- the table functions ---- */

int Dll_CmdIndexCatchFromCode(unsigned short op)
{
    const Instr *in = instr_by_code(op);
    return in ? in->idx : -1;
}

int Dll_GetCmdLenFromCode(int op)
{
    const Instr *in = instr_by_code(op);
    return in ? instr_len(in) : -1;
}

int Dll_GetCmdStepFromCode(int op)
{
    const Instr *in = instr_by_code(op);
    return in ? instr_len(in) / 2 : -1;
}

int Dll_GetCommandCodeLen(int idx)
{
    const Instr *in = instr_by_index(idx);
    return in ? instr_len(in) : -1;
}

unsigned char Dll_GetCmdWideFromCmdIndex(int idx)
{
    const Instr *in = instr_by_index(idx);
    return in ? in->wide : 0;
}

int Dll_GetOPCmdFromCode(int op)
{
    const Instr *in = instr_by_code(op);
    return in ? in->opcmd : -1;
}

int Dll_GetOPDeviceFromCode(int op)
{
    const Instr *in = instr_by_code(op);
    return in ? opcode_device(in, op) : -1;
}

/* The opcode of an op-command with the given device variant (-1: the form without one). */
int Dll_GetOPCode(int opcmd, int dev)
{
    int r;
    for (r = 0; instrs[r].name; r++) {
        const Instr *in = &instrs[r];
        int op = family(in) << 8;
        if (in->opcmd != opcmd)
            continue;
        if (in->form == F_BIT)
            return (dev > 0 && dev <= OPD_DAO && (in->devs & DV(dev))) ? op | dev : -1;
        if (in->form == F_TMR || in->form == F_DCNT)
            return dev == OPD_K ? op : dev == OPD_D ? op + 0x100 : -1;
        if (dev != -1)
            return -1;
        return in->form == F_NOP ? 0 : op;
    }
    return -1;
}

int Dll_CmdIndexCatchFromData(const char *text)
{
    char name[16];
    int n = 0;
    const Instr *in;
    while (text[n] && text[n] != ' ' && n < 15) {
        name[n] = (char)toupper((unsigned char)text[n]);
        n++;
    }
    in = instr_by_name(name, n);
    return in ? in->idx : -1;
}

const char *Dll_IntDevice2Str(int type)
{
    const Device *d = device_by_type(type);
    if (d)
        return d->name;
    return type == OPD_K ? "K" : type == OPD_F ? "F" : "";
}

const char *Dll_GetCmdNameFromCode(int op)
{
    const Instr *in = instr_by_code(op);
    return in ? in->name : "";
}

const char *Dll_GetDeviceNameFromCode(int op)
{
    return Dll_IntDevice2Str(Dll_GetOPDeviceFromCode(op));
}

/* ---- tokens ---- */

static int read_number(const char **p, long long *v)
{
    const char *s = *p;
    long long n = 0;
    if (!isdigit((unsigned char)*s))
        return 0;
    while (isdigit((unsigned char)*s)) {
        n = n * 10 + (*s++ - '0');
        if (n > 0xFFFFFFFFLL)
            return 0;
    }
    *p = s;
    *v = n;
    return 1;
}

static const Device *read_prefix(const char **p)
{
    int i;
    for (i = 0; devices[i].name; i++) {
        size_t n = strlen(devices[i].name);
        if (strncmp(*p, devices[i].name, n) == 0 && isdigit((unsigned char)(*p)[n])) {
            *p += n;
            return &devices[i];
        }
    }
    return NULL;
}

/* A device number with its optional V/Z index: "D10", "D10V1". */
static int read_device(const char *s, Token *t)
{
    long long v;
    t->dev = read_prefix(&s);
    if (!t->dev || !read_number(&s, &t->num) || t->num > t->dev->max)
        return 0;
    if (*s == 'V' || *s == 'Z') {
        t->idx = *s++;
        if (t->dev->type == OPD_V || t->dev->type == OPD_Z || !read_number(&s, &v) || v > 7)
            return 0;
        t->idxnum = (int)v;
    }
    return *s == 0;
}

/* Reads one token of a line (it ends at a space or NUL) into t; returns its kind. */
int parse_token(const char *text, Token *t)
{
    char buf[40], *end;
    const char *s = buf;
    int n = 0;
    memset(t, 0, sizeof *t);
    while (text[n] && text[n] != ' ') {
        if (n == (int)sizeof buf - 1)
            return TK_BAD;
        buf[n] = (char)toupper((unsigned char)text[n]);
        n++;
    }
    buf[n] = 0;
    if (buf[0] == 'K' && isdigit((unsigned char)buf[1]) && (buf[2] == 'X' || buf[2] == 'Y' || buf[2] == 'M')) {
        t->kn = buf[1] - '0';
        if (t->kn < 1 || t->kn > 8 || !read_device(buf + 2, t) || t->num + 4 * t->kn - 1 > t->dev->max)
            return TK_BAD;
        return t->kind = TK_KN;
    }
    if (buf[0] == 'K') {
        s = buf + 1 + (buf[1] == '-');
        if (!read_number(&s, &t->num) || *s)
            return TK_BAD;
        if (buf[1] == '-')
            t->num = -t->num;
        return t->kind = TK_K;
    }
    if (buf[0] == 'H') {
        t->num = strtoll(buf + 1, &end, 16);
        if (!isxdigit((unsigned char)buf[1]) || *end || n > 9)
            return TK_BAD;
        return t->kind = TK_H;
    }
    if (buf[0] == 'F') {
        if (!(isdigit((unsigned char)buf[1]) || strchr("+-.", buf[1])) || !buf[1])
            return TK_BAD;
        t->f = strtof(buf + 1, &end);
        return t->kind = *end ? TK_BAD : TK_F;
    }
    if (isdigit((unsigned char)buf[0]))
        return t->kind = (read_number(&s, &t->num) && !*s) ? TK_NUM : TK_BAD;
    return t->kind = read_device(buf, t) ? TK_DEV : TK_BAD;
}

static int const_fits(long long v, int bits32)
{
    return bits32 ? v >= -2147483648LL && v <= 0xFFFFFFFFLL : v >= -32768 && v <= 0xFFFF;
}

static int is_device(const char *text, int type, int vz)
{
    Token t;
    return parse_token(text, &t) == TK_DEV && t.dev->type == type && (!t.idx || vz);
}

static int is_kn(const char *text, int type, int vz)
{
    Token t;
    return parse_token(text, &t) == TK_KN && t.dev->type == type && (!t.idx || vz);
}

int Dll_para4_Single_P(const char *s) { return is_device(s, OPD_P, 0); }
int Dll_para4_X(const char *s, int vz) { return is_device(s, OPD_X, vz); }
int Dll_para4_Y(const char *s, int vz) { return is_device(s, OPD_Y, vz); }
int Dll_para4_M(const char *s, int vz) { return is_device(s, OPD_M, vz); }
int Dll_para4_T(const char *s, int vz) { return is_device(s, OPD_T, vz); }
int Dll_para4_C(const char *s, int vz) { return is_device(s, OPD_C, vz); }
int Dll_para4_D(const char *s, int vz) { return is_device(s, OPD_D, vz); }
int Dll_para3_KnX(const char *s, int vz) { return is_kn(s, OPD_X, vz); }
int Dll_para3_KnY(const char *s, int vz) { return is_kn(s, OPD_Y, vz); }
int Dll_para3_KnM(const char *s, int vz) { return is_kn(s, OPD_M, vz); }

int Dll_Para5_VZ(const char *s)
{
    return is_device(s, OPD_V, 0) || is_device(s, OPD_Z, 0);
}

/* Decimal constant "K..." within 16 or 32 bits. */
int Dll_para1_K(const char *s, unsigned char bits32)
{
    Token t;
    return parse_token(s, &t) == TK_K && const_fits(t.num, bits32);
}

/* Hexadecimal constant "H..." within 16 or 32 bits. */
int Dll_para1_DK(const char *s, unsigned char bits32)
{
    Token t;
    return parse_token(s, &t) == TK_H && const_fits(t.num, bits32);
}

int Dll_para1_F(const char *s)
{
    Token t;
    return parse_token(s, &t) == TK_F;
}

int Dll_CheckDeviceToken_K32U(const char *s, int *value)
{
    Token t;
    if (parse_token(s, &t) != TK_K || t.num < 0 || t.num > 0xFFFFFFFFLL)
        return 0;
    *value = (int)(unsigned)t.num;
    return 1;
}

int Dll_CheckDeviceToken_K32(const char *s, int *value)
{
    Token t;
    if (parse_token(s, &t) != TK_K || t.num < -2147483648LL || t.num > 2147483647LL)
        return 0;
    *value = (int)t.num;
    return 1;
}

int Dll_CheckDeviceToken_F(const char *s, float *value)
{
    Token t;
    if (parse_token(s, &t) != TK_F)
        return 0;
    *value = t.f;
    return 1;
}

/* ---- the one-line assembler ---- */

static unsigned char code[300];
static int ptab[256], itab[256];
static unsigned asm_pos;
static int new_program = 1;

static void put16(int off, long long v)
{
    code[off] = (unsigned char)v;
    code[off + 1] = (unsigned char)(v >> 8);
}

static const OpClass *class_of(char c)
{
    int i;
    for (i = 0; classes[i].code && classes[i].code != c; i++)
        ;
    return &classes[i];
}

/* Writes one operand of the standard layout: type at t, value at t + 2, and the index, Kn or
   the halves of a 32-bit constant in the slot at s, which keeps `words` words. Returns 0 when
   the operand's class or slot does not take the token. */
static int put_operand(const Token *tk, const OpClass *cl, int t, int s, int words)
{
    unsigned bits;
    switch (tk->kind) {
    case TK_K:
    case TK_H:
        if (!(cl->flags & A_K) || !const_fits(tk->num, cl->flags & A_32))
            return 0;
        put16(t, OPD_K);
        if (!(cl->flags & A_32)) {
            put16(t + 2, tk->num);
            return 1;
        }
        if (words < 2)
            return 0;
        put16(t + 2, OPD_K);
        put16(s, tk->num);
        put16(s + 2, tk->num >> 16);
        return 1;
    case TK_F:
        if (!(cl->flags & A_F) || words < 2)
            return 0;
        memcpy(&bits, &tk->f, 4);
        put16(t, OPD_K);
        put16(t + 2, OPD_F);
        put16(s, bits);
        put16(s + 2, bits >> 16);
        return 1;
    case TK_KN:
        if (!(cl->flags & (tk->dev->type == OPD_X ? A_KNX : A_KNYM)) || words < 2
            || tk->kn > ((cl->flags & A_32) ? 8 : 4))
            return 0;
        put16(s + 2, 0x8000 | tk->kn);
        break;
    case TK_DEV:
        if (!(cl->devs & DV(tk->dev->type)))
            return 0;
        break;
    default:
        return 0;
    }
    if (tk->idx) {
        if (!(cl->flags & A_IDX) || words < 1)
            return 0;
        put16(s, (tk->idx == 'Z' ? 0xC000 : 0x8000) | tk->idxnum);
    }
    put16(t, tk->dev->type);
    put16(t + 2, tk->num);
    return 1;
}

static int is_dev(const Token *tk, int type, int min, int max)
{
    return tk->kind == TK_DEV && tk->dev->type == type && !tk->idx && tk->num >= min && tk->num <= max;
}

/* Number of operands of an instruction. */
static int operand_count(const Instr *in)
{
    switch (in->form) {
    case F_NONE: case F_NOP: return 0;
    case F_STD: case F_RK: return (int)strlen(in->ops);
    case F_TMR: case F_DCNT: case F_LAUNCH: return 2;
    default: return 1;
    }
}

/* Encodes the operands into code; returns 0, or the number of the first operand refused. */
static int encode(const Instr *in, const Token *tk)
{
    int i, s, words, op = family(in) << 8;
    switch (in->form) {
    case F_NOP:
        return 0;
    case F_BIT:
        if (tk->kind != TK_DEV || tk->idx || !(in->devs & DV(tk->dev->type)))
            return 1;
        op |= tk->dev->type;
        put16(2, tk->num);
        break;
    case F_P:
    case F_MC:
        if (!is_dev(tk, in->form == F_P ? OPD_P : OPD_N, 0, 255))
            return 1;
        put16(2, tk->num);
        break;
    case F_CJ:
        if (!is_dev(tk, OPD_P, 0, 255))
            return 1;
        put16(6, tk->num);
        break;
    case F_CALL:
    case F_LAUNCH:
        if (tk[0].kind != TK_NUM || tk[0].num < 1 || tk[0].num > 1024)
            return 1;
        put16(6, tk[0].num);
        if (in->form == F_LAUNCH) {
            if (!is_dev(&tk[1], OPD_Y, 0, 511) && !is_dev(&tk[1], OPD_M, 0, 3071))
                return 2;
            put16(8, tk[1].dev->type);
            put16(10, tk[1].num);
        }
        break;
    case F_TMR:
    case F_DCNT:
        if (in->form == F_DCNT ? !is_dev(tk, OPD_C, 64, 77)
            : !is_dev(tk, in->idx == 21 ? OPD_T : OPD_C, 0, in->idx == 21 ? 255 : 63))
            return 1;
        put16(2, tk[0].num);
        if (is_dev(&tk[1], OPD_D, 0, 1535))
            op += 0x100;
        else if (tk[1].kind != TK_K || tk[1].num < (in->form == F_DCNT ? -2147483648LL : 0)
                 || tk[1].num > (in->form == F_DCNT ? 2147483647LL : 32767))
            return 2;
        put16(4, tk[1].num);
        if (in->form == F_DCNT && tk[1].kind == TK_K)
            put16(6, tk[1].num >> 16);
        break;
    case F_RK:
        if (!put_operand(&tk[0], class_of(in->ops[0]), 2, 8, 2))
            return 1;
        if ((tk[1].kind != TK_K && tk[1].kind != TK_H) || !const_fits(tk[1].num, 0))
            return 2;
        put16(6, tk[1].num);
        break;
    case F_STD:
        s = 2 + 4 * operand_count(in);
        for (i = 0; in->ops[i]; i++) {
            words = slots_of(in)[i] - '0';
            if (!put_operand(&tk[i], class_of(in->ops[i]), 2 + 4 * i, s, words))
                return i + 1;
            s += 2 * words;
        }
        break;
    }
    put16(0, in->form == F_NOP ? 0 : op);
    return 0;
}

/*
 * Assembles one instruction-list line ("LD X0", "MOV K10 D100", "P3") into the code buffer.
 * Returns 1, or 0 for an unknown instruction, 2 for a wrong number of operands and 3 for an
 * operand the instruction does not take; pos then points at the offending token. EF tells
 * whether the instruction's operands take a V/Z index. The P table holds each label's code
 * offset, counted over the lines assembled since the last END.
 */
int Dll_InputCodeTest(const char *line, int *pos, int *len, unsigned char **data, int *index,
                      int *ef, int **itable, int **ptable, const unsigned char *table)
{
    char buf[256];
    int start[9], count = 0, i = 0, first, bad;
    Token tk[8];
    const Instr *in;
    (void)table;
    if (new_program) {
        memset(ptab, 0xFF, sizeof ptab);
        memset(itab, 0xFF, sizeof itab);
        asm_pos = 0;
        new_program = 0;
    }
    memset(code, 0, sizeof code);
    *data = code;
    *itable = itab;
    *ptable = ptab;
    *len = 0;
    *ef = 0;
    *index = -1;
    for (; line[i] && line[i] != '\r' && line[i] != '\n' && i < 255; i++)
        buf[i] = (char)toupper((unsigned char)line[i]);
    buf[i] = 0;
    for (i = 0; buf[i] && count < 9;) {
        while (buf[i] == ' ')
            i++;
        if (buf[i])
            start[count++] = i;
        while (buf[i] && buf[i] != ' ')
            i++;
    }
    *pos = count ? start[0] : 0;
    if (!count)
        return 0;
    in = instr_by_name(buf + start[0], (int)strcspn(buf + start[0], " "));
    first = 1;
    if (!in && count == 1 && parse_token(buf, &tk[0]) == TK_DEV && tk[0].dev->type == OPD_P) {
        in = instr_by_name("P", 1);
        first = 0;
    }
    if (!in)
        return 0;
    *index = in->idx;
    if (count - first != operand_count(in)) {
        *pos = count - first > operand_count(in) ? start[first + operand_count(in)] : i;
        return 2;
    }
    for (i = first; i < count; i++)
        if (parse_token(buf + start[i], &tk[i - first]) == TK_BAD) {
            *pos = start[i];
            return 3;
        }
    if ((bad = encode(in, tk)) != 0) {
        *pos = start[first + bad - 1];
        return 3;
    }
    *pos = (int)strlen(buf);
    *len = instr_len(in);
    *ef = in->form == F_STD || in->form == F_RK;
    if (in->form == F_P)
        ptab[tk[0].num] = (int)asm_pos;
    asm_pos += (unsigned)*len;
    new_program = in->form == F_NONE && in->opcmd == 28;
    return 1;
}
