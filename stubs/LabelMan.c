/* Stand-in for LabelMan.dll, which can't be had here: a stand-in label file is a text file
   holding the label's width and height in dots, e.g. "400 200". */
#include <stdio.h>
#include <stdlib.h>

void *lbread(const char *name, int all)
{
    FILE *f = fopen(name, "r");
    int *label = malloc(2 * sizeof(int));

    if (f == NULL || fscanf(f, "%d %d", &label[0], &label[1]) != 2)
    {
        free(label);
        label = NULL;
    }
    if (f != NULL)
        fclose(f);
    return label;
}

void lbfree(void *fp)
{
    free(fp);
}
