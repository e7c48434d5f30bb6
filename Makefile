LIB = src/bin/ExecutiveDashboardBeta.dll
TESTS = src/bin/DashboardTests.exe
REFS = -r:System.Web.dll -r:System.Web.DynamicData.dll

all: $(LIB)

$(LIB): src/*.cs
	mkdir -p src/bin
	mcs -t:library $(REFS) -out:$@ src/*.cs

$(TESTS): tests/*.cs $(LIB)
	mcs -r:System.Web.dll -out:$@ tests/*.cs

test: $(TESTS)
	mono $(TESTS)

run: $(LIB)
	fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000 & \
	trap "kill $$!" EXIT; nginx -c $(CURDIR)/nginx.conf

.PHONY: all test run
