/* Stand-in for the maker's compiler CYLAVELCompile.dll: what its two files share. */
#ifndef CYLAVELCOMPILE_H
#define CYLAVELCOMPILE_H

/* Device types (OP_DEVICE_TYPE in OPDefine.cs). */
enum { OPD_X = 1, OPD_Y, OPD_M, OPD_T, OPD_C, OPD_D, OPD_V, OPD_Z, OPD_P, OPD_N, OPD_R, OPD_W,
       OPD_DX, OPD_DY, OPD_DAI, OPD_DAO, OPD_K = 0x200, OPD_F = 0x201 };

/* Code layouts: no operand, NOP, bit instruction, the standard layout, ROR-like (operand, raw
   constant, VZ, K), TMR/CNT, DCNT, MC/MCR, CJ, CALL, LAUNCH and the P label. */
enum { F_NONE, F_NOP, F_BIT, F_STD, F_RK, F_TMR, F_DCNT, F_MC, F_CJ, F_CALL, F_LAUNCH, F_P };

typedef struct { const char *name; int type, max, relay; } Device;

typedef struct {
    const char *name;
    unsigned char idx, form, wide, fam;
    short opcmd;
    const char *ops, *slots;
    unsigned devs;
} Instr;

enum { TK_BAD, TK_DEV, TK_KN, TK_K, TK_H, TK_F, TK_NUM };

typedef struct {
    int kind;
    const Device *dev;
    long long num;
    int kn, idx, idxnum;
    float f;
} Token;

extern const Device devices[];
extern const Instr instrs[];

int instr_len(const Instr *in);
const Instr *instr_by_code(int op);
const Instr *instr_by_name(const char *name, int len);
const Instr *instr_by_index(int idx);
const Device *device_by_type(int type);
int parse_token(const char *text, Token *t);

#endif
