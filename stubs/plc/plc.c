/*
 * Stand-in for the PLC, which cannot be had here. Over a pseudo-terminal it answers the
 * serial frames of the program (TransferDlg, ViewDevForm, ViewBitDevForm, the monitor):
 *   0x1002 program read (size query, chunks)   0x2002 program write (modes 1, 0, 2)
 *   0x1005 device block read                   0x2009 device block write
 *   0x1006 monitor read                        0x200a monitor setup
 * It holds the program image (256-byte header, 1280-byte PI table, code) and one device
 * memory, so that what is written is what is read and monitored. It runs no program.
 *
 *   plc [-p IMAGE] [-d VALUES] [LINK] [NAME=VALUE ...]
 *
 * LINK (default COM1, the program's default port, which Mono opens relative to its working
 * directory) is made a link to the pseudo-terminal. IMAGE is the program image file, loaded
 * at start when it exists and saved after each complete program write. VALUES is a file of
 * NAME=VALUE words, as on the command line: X, Y, M, A set bits, T, C, D, V, Z set values
 * (C64 and up are 32 bits), e.g. D100=1234 M5=1. The program opens the port with ptymodem.so
 * preloaded (LD_PRELOAD).
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <fcntl.h>
#include <poll.h>
#include <signal.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <termios.h>
#include <unistd.h>

#define HEAD 1536                 /* header 256 + PI table 1280 */
#define IMGMAX (HEAD + 0x8000)
#define TABLE 4096                /* monitor address table entries */

static unsigned char image[IMGMAX], loading[IMGMAX];
static unsigned image_len = HEAD, load_len;
static const char *image_path, *link_path = "COM1";

/* Value addresses: T 0x130+n, C 0x235+n (C64 and up: 0x275+2(n-64), low word first),
   D 0x295+n, V 0x895+2n, Z 0x896+2n; A n is read as a value at 0x1000+n. */
static unsigned short val[0x1000];
/* Bit addresses: X n, Y 0x200+n, M 0x400+n, A 0x1000+n, T 0x1200+n, C 0x2300+n. */
static unsigned char bit[0x2400];
static unsigned short bit_table[TABLE], val_table[TABLE];

/* Register tables by DataType (5 T, 7 C, 8 D, 9 V and Z in turn) and bit tables (0 X, 1 Y, 2 M, 3 A, 4 T, 6 C). */
static const int reg_base[10] = { -1, -1, -1, -1, -1, 0x130, -1, 0x235, 0x295, 0x895 };
static const int bit_base[7] = { 0, 0x200, 0x400, 0x1000, 0x1200, -1, 0x2300 };

static int getbit(unsigned a) { return a < sizeof bit ? bit[a] : 0; }
static void setbit(unsigned a, int v) { if (a < sizeof bit) bit[a] = v != 0; }
static void setval(unsigned a, unsigned v) { if (a < 0x1000) val[a] = v; }

static unsigned getval(unsigned a)
{
    if (a < 0x1000)
        return val[a];
    return a < 0x1200 ? getbit(a) : 0;
}

/* The word of 16 bits whose bit b is bit address at(16k+b). */
static unsigned bit_word(int base, const unsigned short *table, unsigned k)
{
    unsigned w = 0;
    for (unsigned b = 0; b < 16; b++) {
        unsigned e = 16 * k + b;
        if (table ? e < TABLE && getbit(table[e]) : getbit(base + e))
            w |= 1u << b;
    }
    return w;
}

static int set_device(const char *s)
{
    char kind;
    unsigned n;
    long v;

    if (sscanf(s, "%c%u=%li", &kind, &n, &v) != 3)
        return -1;
    switch (toupper((unsigned char)kind)) {
    case 'X': setbit(n, v); break;
    case 'Y': setbit(0x200 + n, v); break;
    case 'M': setbit(0x400 + n, v); break;
    case 'A': setbit(0x1000 + n, v); break;
    case 'T': setval(0x130 + n, v); break;
    case 'D': setval(0x295 + n, v); break;
    case 'V': setval(0x895 + 2 * n, v); break;
    case 'Z': setval(0x896 + 2 * n, v); break;
    case 'C':
        if (n < 64) {
            setval(0x235 + n, v);
        } else {
            setval(0x275 + 2 * (n - 64), v & 0xffff);
            setval(0x276 + 2 * (n - 64), (unsigned long)v >> 16);
        }
        break;
    default:
        return -1;
    }
    return 0;
}

static void write_all(int fd, const unsigned char *p, int n)
{
    while (n > 0) {
        int w = write(fd, p, n);
        if (w <= 0)
            return;
        p += w;
        n -= w;
    }
}

/* Reply: command echo, count, data, checksum (the sum of the whole reply is 0). */
static void answer(int fd, unsigned cmd, unsigned count, const unsigned char *data, int n)
{
    unsigned char r[4 + 64 + 1];
    unsigned char sum = 0;

    r[0] = cmd >> 8; r[1] = cmd; r[2] = count >> 8; r[3] = count;
    memcpy(r + 4, data, n);
    for (int i = 0; i < 4 + n; i++)
        sum += r[i];
    r[4 + n] = -sum;
    write_all(fd, r, 4 + n + 1);
}

static void save_image(void)
{
    FILE *f = image_path ? fopen(image_path, "wb") : NULL;
    if (f) {
        fwrite(image, 1, image_len, f);
        fclose(f);
    }
}

/* Length of the frame at the start of b (n bytes), 0 when more bytes are needed, -1 if b
   starts with no frame. */
static int frame_len(const unsigned char *b, int n)
{
    if (n < 4)
        return 0;
    unsigned cmd = b[0] << 8 | b[1], count = b[2] << 8 | b[3];
    if (count > 64)
        return -1;
    switch (cmd) {
    case 0x1002: return 7;
    case 0x2002: return 7 + count;
    case 0x1005: case 0x1006: return 9;
    case 0x2009: case 0x200a: return 9 + count;
    }
    return -1;
}

static void frame(int fd, const unsigned char *b)
{
    unsigned cmd = b[0] << 8 | b[1], count = b[2] << 8 | b[3];
    unsigned p1 = b[4] << 8 | b[5], type = b[6] << 8 | b[7];
    const unsigned char *data = b + (cmd == 0x2002 ? 6 : 8);
    unsigned char out[64] = { 0 }, ok[2] = { 0, 1 };
    unsigned i, w;

    for (i = 0; i < count / 2; i++) {
        w = data[2 * i] << 8 | data[2 * i + 1];
        if (cmd == 0x1002 || cmd == 0x1005 || cmd == 0x1006)
            w = 0;
        if (cmd == 0x1005 && type < 10 && reg_base[type] >= 0)
            w = getval(reg_base[type] + p1 + i);
        else if (cmd == 0x1005 && type < 7 && bit_base[type] >= 0)
            w = bit_word(bit_base[type], NULL, p1 + i);
        else if (cmd == 0x1006 && type == 1)
            w = bit_word(0, bit_table, p1 + i);
        else if (cmd == 0x1006 && type == 2)
            w = p1 + i < TABLE ? getval(val_table[p1 + i]) : 0;
        else if (cmd == 0x2009 && type < 10 && reg_base[type] >= 0)
            setval(reg_base[type] + p1 + i, w);
        else if (cmd == 0x2009 && type < 7 && bit_base[type] >= 0)
            for (unsigned bt = 0; bt < 16; bt++)
                setbit(bit_base[type] + 16 * (p1 + i) + bt, w >> bt & 1);
        else if (cmd == 0x200a && type == 1 && p1 + i < TABLE)
            bit_table[p1 + i] = w;
        else if (cmd == 0x200a && type == 2 && p1 + i < TABLE)
            val_table[p1 + i] = w;
        out[2 * i] = w >> 8;
        out[2 * i + 1] = w;
    }
    switch (cmd) {
    case 0x1002:
        if (p1 == 0xffff) {
            w = (image_len + 1) / 2;
            out[0] = w >> 8;
            out[1] = w;
        } else {
            for (i = 0; i < count; i++)
                out[i] = 2 * p1 + i < image_len ? image[2 * p1 + i] : 0;
        }
        answer(fd, cmd, count, out, count);
        break;
    case 0x2002:
        if (p1 == 1)
            load_len = 0;
        if (load_len + count > IMGMAX) {
            ok[1] = 0;
        } else {
            memcpy(loading + load_len, data, count);
            load_len += count;
        }
        if (p1 == 2 && ok[1]) {
            memcpy(image, loading, load_len);
            image_len = load_len;
            save_image();
        }
        answer(fd, cmd, count, ok, 2);
        break;
    case 0x1005: case 0x1006:
        answer(fd, cmd, count, out, count);
        break;
    default:
        answer(fd, cmd, count, ok, 2);
        break;
    }
}

static void quit(int sig)
{
    (void)sig;
    unlink(link_path);
    _exit(0);
}

int main(int argc, char **argv)
{
    unsigned char buf[512];
    int have = 0;
    char word[64];

    for (int i = 1; i < argc; i++) {
        if (!strcmp(argv[i], "-p") && i + 1 < argc) {
            image_path = argv[++i];
        } else if (!strcmp(argv[i], "-d") && i + 1 < argc) {
            FILE *f = fopen(argv[++i], "r");
            if (!f) {
                perror(argv[i]);
                return 1;
            }
            while (fscanf(f, "%63s", word) == 1)
                if (set_device(word))
                    fprintf(stderr, "plc: not a device value: %s\n", word);
            fclose(f);
        } else if (strchr(argv[i], '=')) {
            if (set_device(argv[i]))
                fprintf(stderr, "plc: not a device value: %s\n", argv[i]);
        } else {
            link_path = argv[i];
        }
    }
    FILE *f = image_path ? fopen(image_path, "rb") : NULL;
    if (f) {
        unsigned n = fread(image, 1, IMGMAX, f);
        image_len = n < HEAD ? HEAD : n;
        fclose(f);
    }

    int master = posix_openpt(O_RDWR | O_NOCTTY);
    if (master < 0 || grantpt(master) || unlockpt(master)) {
        perror("plc: pseudo-terminal");
        return 1;
    }
    const char *name = ptsname(master);
    /* Kept open, so that the master does not hang up when the program closes the port. */
    int slave = open(name, O_RDWR | O_NOCTTY);
    struct termios tio;
    if (slave < 0 || tcgetattr(slave, &tio)) {
        perror(name);
        return 1;
    }
    cfmakeraw(&tio);
    tcsetattr(slave, TCSANOW, &tio);
    unlink(link_path);
    if (symlink(name, link_path)) {
        perror(link_path);
        return 1;
    }
    signal(SIGINT, quit);
    signal(SIGTERM, quit);
    signal(SIGHUP, quit);
    printf("plc: %s -> %s\n", link_path, name);
    fflush(stdout);

    for (;;) {
        struct pollfd p = { master, POLLIN, 0 };
        /* A frame arrives in one piece; a part left over after 200 ms is dropped. */
        if (poll(&p, 1, 200) <= 0) {
            have = 0;
            continue;
        }
        int n = read(master, buf + have, sizeof buf - have);
        if (n <= 0)
            continue;
        have += n;
        for (;;) {
            int len = frame_len(buf, have);
            unsigned char sum = 0;
            if (len == 0 || len > have)
                break;
            for (int i = 0; i < len; i++)
                sum += buf[i];
            if (len < 0 || sum != 0) {
                have = 0;
                break;
            }
            frame(master, buf);
            have -= len;
            memmove(buf, buf + len, have);
        }
        if (have == (int)sizeof buf)
            have = 0;
    }
}
