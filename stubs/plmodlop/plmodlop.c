/* Stand-in for plmodlop, the native licence library: it always refuses. No key passes it. */

#define KEY_INVALID 0
#define PRODUCT_NOT_EXPIRED 0

int ProcessDataEx(const char *serial, int *eval, int *days, int *ips)
{
	return KEY_INVALID;
}

int ProcessData(const char *serial, int *days)
{
	*days = 0;
	return PRODUCT_NOT_EXPIRED;
}

int Initialize(const char *serial)
{
	return 0;
}

void Uninitialize(int handle)
{
}
