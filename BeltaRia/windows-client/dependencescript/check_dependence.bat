@echo off
rem Checks a Windows source for what the DorleTia client needs there: administrator rights,
rem .NET Framework 4.8, and the WMI and Volume Shadow Copy services.
setlocal
set FAILED=0

net session >nul 2>&1
if errorlevel 1 (echo [FAILED] administrator rights & set FAILED=1) else (echo [OK] administrator rights)

set RELEASE=0
for /f "tokens=3" %%a in ('reg query "HKLM\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full" /v Release 2^>nul ^| find "Release"') do set /a RELEASE=%%a
if %RELEASE% GEQ 528040 (echo [OK] .NET Framework 4.8) else (echo [FAILED] .NET Framework 4.8 & set FAILED=1)

sc query winmgmt | find "RUNNING" >nul
if errorlevel 1 (echo [FAILED] WMI service winmgmt & set FAILED=1) else (echo [OK] WMI service winmgmt)

sc query vss >nul 2>&1
if errorlevel 1 (echo [FAILED] Volume Shadow Copy service vss & set FAILED=1) else (echo [OK] Volume Shadow Copy service vss)

if %FAILED%==0 (echo All checks passed.) else (echo Some checks FAILED.)
exit /b %FAILED%
