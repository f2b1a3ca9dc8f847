#!/usr/bin/env bash
# Runs the example host: bash run.sh design | pull ... | push ... (see README.md).
# Builds if needed, starts the stand-in store on https://localhost:8443 unless it already answers,
# and leaves it running so that a push is seen by a later pull.
set -eu
cd "$(dirname "$0")"
exe=example/bin/Debug/net48/example.exe
[ -f "$exe" ] || dotnet build example -nologo -v q >&2
[ -f stubs/WooCommerce/bin/Debug/net10.0/WooCommerceStore.dll ] || dotnet build stubs/WooCommerce -nologo -v q >&2
curl -sk -o /dev/null https://localhost:8443/wc-api/v3/ || bash stubs/WooCommerce/serve.sh 8443 ck_example cs_example
exec mono "$exe" "$@"
