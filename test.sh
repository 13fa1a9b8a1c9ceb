#!/usr/bin/env bash
cd "$(dirname "$0")"
export PORT=${PORT:-8090}
rm -f src/JSONPTest/App_Data/County.db
./run.sh &
pid=$!
trap 'kill $pid' EXIT
u=http://127.0.0.1:$PORT/api/counties
for i in $(seq 120); do curl -sf $u > /dev/null && break; sleep 1; done
pass=0 fail=0
check() { [ "$2" = "$3" ] && pass=$((pass + 1)) || { fail=$((fail + 1)); echo "FAIL $1: got $3"; }; }
req() { curl -s -H 'Content-Type: application/json' -w ' %{http_code} %{content_type}' "$@"; }
code() { req -o /dev/null -w %{http_code} "$@"; }
list='[{"id":1,"countyName":"Shawnee","endDate":null},{"id":2,"countyName":"Allen","endDate":null},{"id":3,"countyName":"Johnson","endDate":null}]'
json='application/json; charset=utf-8'
check list "$list 200 $json" "$(req $u)"
check jsonp "cb($list); 200 application/javascript; charset=utf-8" "$(req "$u?callback=cb")"

riley='{"id":1,"countyName":"Riley","endDate":null}'
check add "$riley 201 $u/1" "$(req -d '{"countyName":"Riley"}' -w ' %{http_code} %header{location}' $u)"
check 'add unbound' 400 "$(code -d '{"id":"x"}' $u)"
check 'get one' "$riley 200 $json" "$(req $u/1)"
check 'get none' 404 "$(code $u/9)"

changed='{"id":1,"countyName":"Geary","endDate":"2020-05-06T00:00:00"}'
check change 204 "$(code -X PUT -d "$changed" $u/1)"
check 'get changed' "$changed 200 $json" "$(req $u/1)"
check 'change other id' 400 "$(code -X PUT -d "$changed" $u/2)"
check 'change none' 404 "$(code -X PUT -d '{"id":9}' $u/9)"

check delete "$changed 200 $json" "$(req -X DELETE $u/1)"
check 'get deleted' 404 "$(code $u/1)"
check 'delete again' 404 "$(code -X DELETE $u/1)"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
