APPS = /:$(CURDIR)/src

all: stubs/libLabelMan.so stubs/libtsilbprv.so

stubs/lib%.so: stubs/%.c
	gcc -shared -fPIC -o $@ $< -lgdiplus

start: all
	mkdir -p run
	nginx -p $(CURDIR)/ -c nginx.conf -e stderr & \
	LD_LIBRARY_PATH=$(CURDIR)/stubs fastcgi-mono-server4 --applications=$(APPS) --socket=tcp:127.0.0.1:9000

test: all
	bash test/preview.sh

.PHONY: all start test
