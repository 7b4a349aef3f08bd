/* Stand-in for the Windows print spooler's raw-printing calls (winspool.drv), which do not exist under
 * Mono on Linux. The printer is a device: a printer named N exists when the folder $RAW_PRINTER_DIR/N
 * exists, and each raw job sent to it is kept there as one file, 0001_<document name>.prn, 0002_..., so a
 * run can read the label that was sent. Built by 008_Fensanix/Fensanix.csproj; Fensanix.dll.config maps
 * winspool.Drv to it. */
#include <dirent.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct { char folder[4096]; FILE *job; } printer;
typedef struct { const char *pDocName; const char *pOutputFile; const char *pDataType; } DOC_INFO_1A;

int OpenPrinterA(const char *name, printer **handle, void *defaults)
{
    const char *root = getenv("RAW_PRINTER_DIR");
    struct stat st;
    *handle = NULL;
    if (root == NULL || name == NULL || *name == '\0')
        return 0;
    printer *p = calloc(1, sizeof *p);
    snprintf(p->folder, sizeof p->folder, "%s/%s", root, name);
    if (stat(p->folder, &st) != 0 || !S_ISDIR(st.st_mode)) {
        free(p);
        return 0;
    }
    *handle = p;
    return 1;
}

/* Returns the job number, 0 on failure. */
int StartDocPrinterA(printer *p, int level, const DOC_INFO_1A *info)
{
    char path[4400], doc[128] = "";
    int jobs = 0;
    struct dirent *entry;
    DIR *dir;
    if (p == NULL || p->job != NULL || (dir = opendir(p->folder)) == NULL)
        return 0;
    while ((entry = readdir(dir)) != NULL)
        if (strstr(entry->d_name, ".prn") != NULL)
            jobs++;
    closedir(dir);
    if (info != NULL && info->pDocName != NULL)
        for (size_t i = 0; info->pDocName[i] != '\0' && i < sizeof doc - 1; i++)
            doc[i] = info->pDocName[i] == '/' ? '_' : info->pDocName[i];
    snprintf(path, sizeof path, "%s/%04d_%s.prn", p->folder, jobs + 1, doc);
    p->job = fopen(path, "wb");
    return p->job != NULL ? jobs + 1 : 0;
}

int StartPagePrinter(printer *p) { return p != NULL && p->job != NULL; }
int EndPagePrinter(printer *p) { return p != NULL && p->job != NULL; }

int WritePrinter(printer *p, const void *bytes, int count, int *written)
{
    *written = 0;
    if (p == NULL || p->job == NULL)
        return 0;
    *written = (int)fwrite(bytes, 1, (size_t)count, p->job);
    return *written == count;
}

int EndDocPrinter(printer *p)
{
    if (p == NULL || p->job == NULL)
        return 0;
    int ok = fclose(p->job) == 0;
    p->job = NULL;
    return ok;
}

int ClosePrinter(printer *p)
{
    if (p == NULL)
        return 0;
    if (p->job != NULL)
        fclose(p->job);
    free(p);
    return 1;
}
