#!/usr/bin/env bash
# Builds everything, starts the stand-in WooCommerce store on https://localhost:8444, runs the
# tests, stops the store it started and exits with the tests' status.
set -u
cd "$(dirname "$0")"
export WC_URL=https://localhost:8444/wc-api/v3/ WC_KEY=ck_test WC_SECRET=cs_test
[ -f .store/8444.pid ] && kill "$(cat .store/8444.pid)" 2>/dev/null
dotnet build stubs/WooCommerce -nologo -v q || exit 1
dotnet build example -nologo -v q || exit 1
bash stubs/WooCommerce/serve.sh 8444 "$WC_KEY" "$WC_SECRET" || exit 1
trap 'kill "$(cat .store/8444.pid)"' EXIT
dotnet test tests -nologo
