# make: 编译 EvreTix.dll 并建库; make run: 启动站点 http://127.0.0.1:8080/; make test: 在新库上运行测试
SITE = src/software/evretix8.2web
DLL = $(SITE)/bin/EvreTix.dll
DB = $(SITE)/App_Data/EvreTix.db
REFS = -r:System.Web -r:System.Data -r:System.Configuration -r:Mono.Data.Sqlite
SRC = $(wildcard src/software/EvreTix.*/*.cs)
FASTCGI = fastcgi-mono-server4 /applications=/:$(SITE) /socket=tcp:127.0.0.1:9000
NGINX = nginx -p src/software/ -c nginx.conf -e stderr -g 'daemon off;'

all: $(DLL) $(DB)

$(DLL): $(SRC)
	mkdir -p $(SITE)/bin
	mcs -target:library $(REFS) -out:$@ $(SRC)

$(DB):
	sqlite3 $@ < $(SITE)/App_Data/EvreTix.sql

run: all
	$(FASTCGI) & trap "kill $$!" EXIT INT TERM; $(NGINX)

tests/bin/Tests.dll: $(wildcard tests/*.cs)
	mkdir -p tests/bin
	mcs -target:library -pkg:nunit $(REFS) -out:$@ $^

test: $(DLL) tests/bin/Tests.dll
	rm -f $(DB) && $(MAKE) $(DB)
	$(FASTCGI) & fastcgi=$$!; $(NGINX) & nginx=$$!; \
	nunit-console -nologo tests/bin/Tests.dll; rc=$$?; kill $$fastcgi $$nginx; exit $$rc

.PHONY: all run test
