#!/bin/bash
# Serves the site with test/ as /test and asks Preview.aspx for each job.
cd "$(dirname "$0")/.."
tmp=$(mktemp -d)
setsid make start APPS="/:$PWD/src,/test:$PWD/test" > $tmp/log 2>&1 &
trap "kill -- -$!; rm -rf $tmp" EXIT
echo 400 200 > $tmp/wide.label
echo 200 400 > $tmp/tall.label
url=http://127.0.0.1:8080/Preview.aspx
passed=0
failed=0

# ask NAME QUERY: the status and the image's size
ask()
{
    local jpeg='^ ff d8.* ff c0 .. .. .. (..) (..) (..) (..)'
    echo -n $(curl -s -o $tmp/$1 -w %{http_code} "$url?$2")
    if [[ $(od -An -tx1 -v $tmp/$1 | tr -d '\n') =~ $jpeg ]]
    then
        echo " $((16#${BASH_REMATCH[3]}${BASH_REMATCH[4]}))x$((16#${BASH_REMATCH[1]}${BASH_REMATCH[2]}))"
    elif [ "$(head -c 3 $tmp/$1)" = GIF ]
    then
        od -An -tu2 -j6 -N4 $tmp/$1 | awk '{print " " $1 "x" $2}'
    fi
}

check()
{
    [ "$2" = "$3" ] && passed=$((passed + 1)) || { failed=$((failed + 1)); echo "FAIL: $1: got '$2', want '$3'"; }
}

curl -sf -o /dev/null --retry 60 --retry-connrefused --retry-delay 1 $url

check "full size" "$(ask plain FormatName=$tmp/wide.label)" "200 400x200"
check "test mode" "$(ask test "FormatName=$tmp/wide.label&Test=True") $(cmp -s $tmp/plain $tmp/test; echo $?)" "200 400x200 1"
check "scaled, wide" "$(ask wide "FormatName=$tmp/wide.label&Width=100&Heigth=100")" "200 100x50"
check "scaled, tall" "$(ask tall "FormatName=$tmp/tall.label&Width=100&Heigth=100")" "200 50x100"
fp=$(curl -s "http://127.0.0.1:8080/test/Open.aspx?FormatName=$tmp/wide.label" | tr -d '[:space:]')
check "held open" "$(ask held fp=$fp)" "200 400x200"
check "error image" "$(ask error FormatName=$tmp/none)" "200 200x100"
check "error image scaled" "$(ask small "FormatName=$tmp/none&Width=50&Heigth=50")" "200 50x25"
check "error image, fp=0" "$(ask zero fp=0)" "200 200x100"
check "no label asked" "$(ask empty) $(wc -c < $tmp/empty)" "200 0"
check "fp not a number" "$(ask text fp=abc)" "500"

echo "$passed passed, $failed failed"
[ $failed = 0 ]
