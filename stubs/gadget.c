/* Stand-in for a gadget plug-in of the sub-LCD settings manager (registered by sublcd-install).
 * It exports WP_OpenSettingDialog as the utility calls it; the plug-in's own settings dialog is
 * not rebuilt: it reports on stderr the registry root it was given, under which the dialog would
 * keep the gadget's settings. */
#include <stdint.h>
#include <stdio.h>

unsigned WP_OpenSettingDialog(void *instance, void *owner, const uint16_t *regRoot)
{
    (void)instance;
    (void)owner;
    fputs("gadget: WP_OpenSettingDialog(", stderr);
    for (; regRoot != NULL && *regRoot != 0; regRoot++)
        fputc(*regRoot < 0x80 ? (int)*regRoot : '?', stderr);
    fputs(")\n", stderr);
    return 1;
}
