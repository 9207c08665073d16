#!/usr/bin/env bash
# Sample data helper: prints a value encrypted with the module's own ModSecurity.Encrypt, as the
# product INI (Company/LansaTraChqApproval.ini) keeps it. Run after the build: bash stubs/data/encrypt.sh VALUE
here=$(cd "$(dirname "$0")" && pwd)
ENC_VALUE="$1" csharp -r:"$here/../../src/LansaTra.WW.BusinessRepository/bin/Debug/net48/LansaTra.WW.BusinessRepository.dll" -e \
  'print(typeof(LansaTra.AccpacAPI.Encode).Assembly.GetType("LansaTra.AccpacAPI.ModSecurity").GetMethod("Encrypt").Invoke(null, new object[] { Environment.GetEnvironmentVariable("ENC_VALUE") }));'
