/*
 * Stand-in for the Sage 300 system library a4wapi: the site configuration, the users (with their
 * passwords and, in the isam users2 file, their e-mail addresses) and the organizations of the sample
 * shared data folder named by SAGE300_SHARED_DATA (site/siteconfig.txt, site/users.txt,
 * site/orgs.txt, tab-separated). Lists come in key order and end with 6 (EOF); text fields come back
 * space-padded in the records that the module's wrappers lay out.
 */
#include <stdint.h>
#include "common.h"

#define OK 0
#define ERR_EOF 6
#define ERR_OPEN 1
#define ERR_BAD_PW 31
#define ERR_NOT_FOUND 51
#define ISAM_NOTFOUND 28
#define MAX_ROWS 256

#pragma pack(push, 1)
typedef struct {
    uint16_t wSize;
    unsigned char bUserID[8];
    unsigned char bUserName[60];
    unsigned char unused[8];
    uint16_t wAcctType;
    uint16_t wAcctStatus;
    unsigned char bLanguageID[3];
} USERREC;

typedef struct {
    unsigned char bUserID[8];
    unsigned char bPhone[30];
    unsigned char bEmail1[50];
    unsigned char bEmail2[50];
    unsigned char filler[50];
    uint16_t wRole;
    uint16_t wReceivesEmail;
    unsigned char filler2[10240];
} USER2REC;

typedef struct {
    uint16_t wSizeOrg;
    unsigned char bOrgID[6];
    unsigned char bDesc[60];
    uint16_t wOrgType;
    unsigned char bSystemOrgID[6];
    uint16_t wDriverID;
    char bDatabase[260];
    uint16_t wSecLevel;
    unsigned char bSignonID[128];
    unsigned char bSignonPW[64];
    uint16_t fSecEnabled;
    uint16_t wStatus;
} ORGREC;

typedef struct {
    char arrOrgID[6];
    char bClientID[60];
    char bClientName[60];
    uint16_t wOptIn;
    unsigned char bDateToCallHome[5];
    uint16_t wCallHomeFailures;
    unsigned char bLastCallHome[5];
    char bDealerName[35];
    char bConsultantName[35];
    char bClientContact[35];
    unsigned char filler[11];
} SITECNFGREC;
#pragma pack(pop)

typedef struct {
    char text[1024];
    int off[12];
    int n;
} ROW;

static char site_config_dir[4096];

static int compare_rows(const void *a, const void *b)
{
    return strcmp(((const ROW *)a)->text, ((const ROW *)b)->text);
}

/* Reads the rows of a tab-separated file of the site folder, sorted by their first field. */
static int read_rows(const char *dir, const char *name, ROW *rows)
{
    char wanted[4096], path[4096];
    int count = 0;
    snprintf(wanted, sizeof wanted, "%s/site/%s", dir, name);
    resolve_path(wanted, path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f)
        return -1;
    while (count < MAX_ROWS && fgets(rows[count].text, sizeof rows[count].text, f)) {
        rows[count].n = split_tabs(rows[count].text, rows[count].off, 12);
        if (rows[count].text[0] != '\0')
            count++;
    }
    fclose(f);
    qsort(rows, (size_t)count, sizeof(ROW), compare_rows);
    return count;
}

static const char *data_dir(void)
{
    const char *dir = getenv("SAGE300_SHARED_DATA");
    return dir ? dir : ".";
}

static const char *field(ROW *row, int i)
{
    return i < row->n ? row->text + row->off[i] : "";
}

/* Finds the row with the key (first > key when after is set, first >= otherwise, exact when exact). */
static int find_row(ROW *rows, int count, const char *key, int after, int exact)
{
    for (int i = 0; i < count; i++) {
        int c = strcmp(rows[i].text, key);
        if (exact ? c == 0 : (after ? c > 0 : c >= 0))
            return i;
    }
    return -1;
}

/* ---- site configuration ---- */

int sitecnfgOpen(int32_t *handle, const char *sharedDataDir)
{
    ROW rows[MAX_ROWS];
    if (read_rows(sharedDataDir, "siteconfig.txt", rows) < 1)
        return ERR_OPEN;
    snprintf(site_config_dir, sizeof site_config_dir, "%s", sharedDataDir);
    *handle = 1;
    return OK;
}

int sitecnfgGet(int32_t handle, SITECNFGREC *rec, int32_t recsize)
{
    ROW rows[MAX_ROWS];
    if (handle == 0 || read_rows(site_config_dir, "siteconfig.txt", rows) < 1)
        return ERR_NOT_FOUND;
    memset(rec, 0, sizeof *rec);
    /* siteconfig.txt: client id, client name, org id, opt-in, dealer, consultant, contact */
    snprintf(rec->bClientID, sizeof rec->bClientID, "%s", field(&rows[0], 0));
    snprintf(rec->bClientName, sizeof rec->bClientName, "%s", field(&rows[0], 1));
    put_padded((unsigned char *)rec->arrOrgID, sizeof rec->arrOrgID, field(&rows[0], 2));
    rec->wOptIn = (uint16_t)atoi(field(&rows[0], 3));
    snprintf(rec->bDealerName, sizeof rec->bDealerName, "%s", field(&rows[0], 4));
    snprintf(rec->bConsultantName, sizeof rec->bConsultantName, "%s", field(&rows[0], 5));
    snprintf(rec->bClientContact, sizeof rec->bClientContact, "%s", field(&rows[0], 6));
    return OK;
}

int sitecnfgClose(int32_t handle)
{
    return OK;
}

/* ---- users: id, name, status (0 active), account type, language, password, e-mail 1, e-mail 2, phone ---- */

int usrOpen(int reserved, uint32_t *handle)
{
    ROW rows[MAX_ROWS];
    if (read_rows(data_dir(), "users.txt", rows) < 0)
        return ERR_OPEN;
    *handle = 1;
    return OK;
}

int usrClose(uint32_t handle)
{
    return OK;
}

static int user_at(uint32_t handle, USERREC *rec, int after, int exact)
{
    ROW rows[MAX_ROWS];
    char key[9];
    int count = read_rows(data_dir(), "users.txt", rows);
    if (handle == 0 || count < 0)
        return ERR_OPEN;
    get_padded(rec->bUserID, 8, key);
    int i = find_row(rows, count, key, after, exact);
    if (i < 0)
        return exact ? ERR_NOT_FOUND : ERR_EOF;
    put_padded(rec->bUserID, 8, field(&rows[i], 0));
    put_padded(rec->bUserName, 60, field(&rows[i], 1));
    rec->wAcctStatus = (uint16_t)atoi(field(&rows[i], 2));
    rec->wAcctType = (uint16_t)atoi(field(&rows[i], 3));
    put_padded(rec->bLanguageID, 3, field(&rows[i], 4));
    return OK;
}

int usrGet(uint32_t handle, USERREC *rec) { return user_at(handle, rec, 0, 1); }
int usrGetGE(uint32_t handle, USERREC *rec) { return user_at(handle, rec, 0, 0); }
int usrGetNext(uint32_t handle, USERREC *rec) { return user_at(handle, rec, 1, 0); }

int usrValidate(int reserved, const char userid[8], const char pw[64])
{
    ROW rows[MAX_ROWS];
    char id[9], password[65];
    int count = read_rows(data_dir(), "users.txt", rows);
    get_padded((const unsigned char *)userid, 8, id);
    get_padded((const unsigned char *)pw, 64, password);
    int i = find_row(rows, count, id, 0, 1);
    if (i < 0)
        return ERR_NOT_FOUND;
    return strcmp(field(&rows[i], 5), password) == 0 && atoi(field(&rows[i], 2)) == 0 ? OK : ERR_BAD_PW;
}

/* ---- isam users2 file: phone and e-mail addresses of a user ---- */

static char users2_dir[4096];

int isamOpen(const char *filename, int mode, int32_t *handle)
{
    char path[4096];
    resolve_path(filename, path, sizeof path);
    char *slash = strrchr(path, '/');
    if (slash)
        *slash = '\0';
    /* the users2 file sits in the site folder; its rows are those of users.txt */
    slash = strrchr(path, '/');
    if (slash)
        *slash = '\0';
    ROW rows[MAX_ROWS];
    if (read_rows(path, "users.txt", rows) < 0)
        return ERR_OPEN;
    snprintf(users2_dir, sizeof users2_dir, "%s", path);
    *handle = 1;
    return OK;
}

int isamClose(int32_t handle)
{
    return OK;
}

int isamGet(int32_t handle, USER2REC *rec, short keyno, short *len, short *recno, short lock)
{
    ROW rows[MAX_ROWS];
    char key[9];
    int count = read_rows(users2_dir, "users.txt", rows);
    get_padded(rec->bUserID, 8, key);
    int i = count < 0 ? -1 : find_row(rows, count, key, 0, 1);
    if (i < 0)
        return ISAM_NOTFOUND;
    put_padded(rec->bEmail1, 50, field(&rows[i], 6));
    put_padded(rec->bEmail2, 50, field(&rows[i], 7));
    put_padded(rec->bPhone, 30, field(&rows[i], 8));
    return OK;
}

/* ---- organizations: id, name, type (0 system, 1 company), system org, database, security on ---- */

int orgOpen(int reserved, void **handle)
{
    ROW rows[MAX_ROWS];
    if (read_rows(data_dir(), "orgs.txt", rows) < 0)
        return ERR_OPEN;
    *handle = (void *)1;
    return OK;
}

int orgClose(void *handle)
{
    return OK;
}

static int org_at(void *handle, ORGREC *rec, int after, int exact)
{
    ROW rows[MAX_ROWS];
    char key[7];
    int count = read_rows(data_dir(), "orgs.txt", rows);
    if (handle == NULL || count < 0)
        return ERR_OPEN;
    get_padded(rec->bOrgID, 6, key);
    int i = find_row(rows, count, key, after, exact);
    if (i < 0)
        return exact ? ERR_NOT_FOUND : ERR_EOF;
    put_padded(rec->bOrgID, 6, field(&rows[i], 0));
    put_padded(rec->bDesc, 60, field(&rows[i], 1));
    rec->wOrgType = (uint16_t)atoi(field(&rows[i], 2));
    put_padded(rec->bSystemOrgID, 6, field(&rows[i], 3));
    rec->wDriverID = 2; /* Microsoft SQL Server */
    memset(rec->bDatabase, 0, sizeof rec->bDatabase);
    snprintf(rec->bDatabase, sizeof rec->bDatabase, "%s", field(&rows[i], 4));
    put_padded(rec->bSignonID, 128, "");
    put_padded(rec->bSignonPW, 64, "");
    rec->fSecEnabled = (uint16_t)atoi(field(&rows[i], 5));
    rec->wStatus = 0;
    return OK;
}

int orgGet(void *handle, ORGREC *rec) { return org_at(handle, rec, 0, 1); }
int orgGetGE(void *handle, ORGREC *rec) { return org_at(handle, rec, 0, 0); }
int orgGetNext(void *handle, ORGREC *rec) { return org_at(handle, rec, 1, 0); }
