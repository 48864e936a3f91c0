/*
 * Stand-in for the maker's compiler CYLAVELCompile.dll, which cannot be had.
 * It has only the functions the program calls.
 */
#include <string.h>

const char *Dll_IntDevice2Str(int device)
{
    switch (device) {
    case 1: return "X";
    case 2: return "Y";
    case 3: return "M";
    case 4: return "T";
    case 5: return "C";
    case 6: return "D";
    case 9: return "P";
    case 11: return "R";
    case 12: return "W";
    case 13: return "DX";
    case 14: return "DY";
    case 15: return "DAI";
    case 16: return "DAO";
    }
    return "";
}
