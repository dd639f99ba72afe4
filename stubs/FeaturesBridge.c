/*
 * Stand-in for FeaturesBridge.DLL, the host program's native bridge, through which the add-on
 * reaches the host (Utils/FeaturesBridge.cs, wrapped by Utils/ProxyToQB.cs). The host is a whole
 * program and is not rebuilt: this library exports the bridge's 17 entry points with their
 * signatures, writes one line to standard error for each call naming the entry and its arguments,
 * and answers as the host does on success. The host's data reaches the view models from the
 * host's side (examples/Host does that part), so getData does nothing. GetADRContent hands the
 * name on to the handler that whoever plays the host registers through the one added export,
 * SetADRContentHandler (called only by examples/Host), which puts that document into the view
 * model and answers whether it had one; with no handler it answers false.
 * HasPayrollLicense is a licence check: it always answers no.
 *
 * Built by tests/SetUp.Tests.csproj with: gcc -shared -fPIC -o FeaturesBridge.DLL FeaturesBridge.c
 */
#include <stdint.h>
#include <stdio.h>

#define BRIDGE_TRUE 1
#define BRIDGE_FALSE 0

static const char *text(const char *s)
{
    return s ? s : "(null)";
}

void getData(void)
{
    fprintf(stderr, "FeaturesBridge: getData()\n");
}

int QBImportAccounts(const char *xml)
{
    fprintf(stderr, "FeaturesBridge: QBImportAccounts(%s)\n", text(xml));
    return 0;
}

int QBImportContacts(const char *xml)
{
    fprintf(stderr, "FeaturesBridge: QBImportContacts(%s)\n", text(xml));
    return 0;
}

int QBImportItems(const char *xml, int rbType)
{
    fprintf(stderr, "FeaturesBridge: QBImportItems(%s, %d)\n", text(xml), rbType);
    return 0;
}

int StartWorksExecuteQBCommand(const char *cmd)
{
    fprintf(stderr, "FeaturesBridge: StartWorksExecuteQBCommand(%s)\n", text(cmd));
    return 0;
}

int StartWorksLaunchBrowser(const char *url)
{
    fprintf(stderr, "FeaturesBridge: StartWorksLaunchBrowser(%s)\n", text(url));
    return 0;
}

int StartWorksWin(void)
{
    fprintf(stderr, "FeaturesBridge: StartWorksWin()\n");
    return 0;
}

int QBLaunchPadWin(void)
{
    fprintf(stderr, "FeaturesBridge: QBLaunchPadWin()\n");
    return 0;
}

void QBSetupChecksReminder(void)
{
    fprintf(stderr, "FeaturesBridge: QBSetupChecksReminder()\n");
}

int StartWorksCustomSalesForm(void)
{
    fprintf(stderr, "FeaturesBridge: StartWorksCustomSalesForm()\n");
    return 0;
}

void TrackFormObjEvent(uint64_t code)
{
    fprintf(stderr, "FeaturesBridge: TrackFormObjEvent(%llu)\n", (unsigned long long)code);
}

/* ProxyToQB reads a positive code as the company file created. */
int CreateCompany(const char *companyName, const char *businessInfoXml, const int *deselectedCOA, int len)
{
    int i;
    fprintf(stderr, "FeaturesBridge: CreateCompany(%s, %s, [", text(companyName), text(businessInfoXml));
    for (i = 0; deselectedCOA && i < len; i++)
        fprintf(stderr, i ? ",%d" : "%d", deselectedCOA[i]);
    fprintf(stderr, "], %d)\n", len);
    return 1;
}

typedef int (*adr_content_handler)(const char *file);
static adr_content_handler adrContentHandler;

void SetADRContentHandler(adr_content_handler handler)
{
    adrContentHandler = handler;
}

int GetADRContent(const char *file)
{
    fprintf(stderr, "FeaturesBridge: GetADRContent(%s)\n", text(file));
    return adrContentHandler ? adrContentHandler(file) : BRIDGE_FALSE;
}

int QuickSetupInitializeMiscFields(void)
{
    fprintf(stderr, "FeaturesBridge: QuickSetupInitializeMiscFields()\n");
    return BRIDGE_TRUE;
}

void TrackUserSelection(const char *code)
{
    fprintf(stderr, "FeaturesBridge: TrackUserSelection(%s)\n", text(code));
}

int HasPayrollLicense(void)
{
    fprintf(stderr, "FeaturesBridge: HasPayrollLicense()\n");
    return BRIDGE_FALSE;
}

int IsJalmelio(void)
{
    fprintf(stderr, "FeaturesBridge: IsJalmelio()\n");
    return 0;
}
