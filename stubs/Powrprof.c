/* Stand-in for the Windows power manager (Powrprof.dll): keeps the callback that
   PowerRegisterSuspendResumeNotification is given and, when POWRPROF_EVENTS names a file
   (a FIFO), calls it with each power event code (such as 4 or 0x12) read from that file. */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>

typedef int (*device_notify_callback)(void *context, int type, void *setting);

typedef struct
{
    device_notify_callback callback;
    void *context;
} device_notify_subscribe_parameters;

static device_notify_subscribe_parameters subscription;

static void *read_events(void *path)
{
    char line[64];
    FILE *file;
    while ((file = fopen(path, "r")) != NULL)
    {
        while (fgets(line, sizeof line, file) != NULL)
        {
            subscription.callback(subscription.context, (int)strtol(line, NULL, 0), NULL);
        }
        fclose(file);
    }
    return NULL;
}

unsigned int PowerRegisterSuspendResumeNotification(unsigned int flags, device_notify_subscribe_parameters *recipient, void **registration_handle)
{
    pthread_t thread;
    char *path = getenv("POWRPROF_EVENTS");
    subscription = *recipient;
    *registration_handle = &subscription;
    if (path != NULL)
    {
        pthread_create(&thread, NULL, read_events, path);
    }
    return 0;
}
