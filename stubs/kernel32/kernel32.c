/*
 * Stand-in for the three calls Intel.PVT.Common makes into C:\Windows\System32\kernel32.dll,
 * answered from this Linux machine: GetCurrentThread, SetThreadGroupAffinity (sched_getaffinity /
 * sched_setaffinity on the calling thread) and GetLogicalProcessorInformationEx for processor cores
 * and packages (from /sys/devices/system/cpu/cpuN/topology). Mono maps the DLL name to this library
 * through Intel.PVT.Common.dll.config. Only processor group 0 (the first 64 CPUs) is reported.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <sched.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>

#define RELATION_PROCESSOR_CORE 0
#define RELATION_PROCESSOR_PACKAGE 3
#define RECORD_SIZE 48
#define LTP_PC_SMT 1
#define ERROR_INVALID_PARAMETER 87
#define ERROR_INSUFFICIENT_BUFFER 122
#define MAX_CPUS 64

typedef struct {
    uint64_t Mask;
    uint16_t Group;
    uint16_t Reserved[3];
} GROUP_AFFINITY;

void *GetCurrentThread(void)
{
    return (void *)(intptr_t)-2; /* the pseudo-handle of the calling thread */
}

static uint64_t get_mask(void)
{
    cpu_set_t set;
    uint64_t mask = 0;
    CPU_ZERO(&set);
    if (sched_getaffinity(0, sizeof(set), &set) != 0)
        return 0;
    for (int cpu = 0; cpu < MAX_CPUS; cpu++)
        if (CPU_ISSET(cpu, &set))
            mask |= 1ULL << cpu;
    return mask;
}

int SetThreadGroupAffinity(void *thread, const GROUP_AFFINITY *affinity, GROUP_AFFINITY *previous)
{
    cpu_set_t set;
    uint64_t old = get_mask();
    if (affinity->Group != 0 || affinity->Mask == 0) {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }
    CPU_ZERO(&set);
    for (int cpu = 0; cpu < MAX_CPUS; cpu++)
        if (affinity->Mask & (1ULL << cpu))
            CPU_SET(cpu, &set);
    if (sched_setaffinity(0, sizeof(set), &set) != 0)
        return 0;
    if (previous != NULL) {
        memset(previous, 0, sizeof(*previous));
        previous->Mask = old;
    }
    return 1;
}

/* Reads a sysfs CPU mask ("00000000,0000000f": 32-bit hex words, most significant first). */
static int read_mask(int cpu, const char *name, const char *older_name, uint64_t *mask)
{
    char path[128], text[512];
    FILE *file;
    snprintf(path, sizeof(path), "/sys/devices/system/cpu/cpu%d/topology/%s", cpu, name);
    file = fopen(path, "r");
    if (file == NULL) {
        snprintf(path, sizeof(path), "/sys/devices/system/cpu/cpu%d/topology/%s", cpu, older_name);
        file = fopen(path, "r");
    }
    if (file == NULL)
        return 0;
    if (fgets(text, sizeof(text), file) == NULL) {
        fclose(file);
        return 0;
    }
    fclose(file);
    *mask = 0;
    for (char *c = text; *c != '\0' && *c != '\n'; c++) {
        int digit;
        if (*c == ',')
            continue;
        if (*c >= '0' && *c <= '9')
            digit = *c - '0';
        else if (*c >= 'a' && *c <= 'f')
            digit = *c - 'a' + 10;
        else if (*c >= 'A' && *c <= 'F')
            digit = *c - 'A' + 10;
        else
            return 0;
        *mask = (*mask << 4) | (uint64_t)digit;
    }
    return 1;
}

int GetLogicalProcessorInformationEx(uint32_t relationship, uint8_t *buffer, uint32_t *returnLength)
{
    uint64_t masks[MAX_CPUS];
    int count = 0;
    const char *name, *older_name;

    if (relationship == RELATION_PROCESSOR_CORE) {
        name = "core_cpus";
        older_name = "thread_siblings";
    } else if (relationship == RELATION_PROCESSOR_PACKAGE) {
        name = "package_cpus";
        older_name = "core_siblings";
    } else {
        errno = ERROR_INVALID_PARAMETER;
        return 0;
    }

    for (int cpu = 0; cpu < MAX_CPUS; cpu++) {
        uint64_t mask;
        int known = 0;
        if (!read_mask(cpu, name, older_name, &mask))
            continue;
        for (int i = 0; i < count; i++)
            known |= masks[i] == mask;
        if (!known)
            masks[count++] = mask;
    }

    uint32_t needed = (uint32_t)count * RECORD_SIZE;
    if (buffer == NULL || *returnLength < needed) {
        *returnLength = needed;
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }

    memset(buffer, 0, needed);
    for (int i = 0; i < count; i++) {
        uint8_t *record = buffer + i * RECORD_SIZE;
        uint32_t size = RECORD_SIZE;
        uint16_t group_count = 1;
        memcpy(record, &relationship, 4);
        memcpy(record + 4, &size, 4);
        record[8] = (relationship == RELATION_PROCESSOR_CORE && __builtin_popcountll(masks[i]) > 1) ? LTP_PC_SMT : 0;
        memcpy(record + 30, &group_count, 2);
        memcpy(record + 32, &masks[i], 8);
    }
    *returnLength = needed;
    return 1;
}
