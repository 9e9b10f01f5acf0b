/*
 * Stands in for the school's web API and ID-porten: the start. Runs the server on the address that
 * --urls gives, e.g. dotnet run --project stubs/SchoolApi -- --urls http://127.0.0.1:5080
 */
SchoolApi.Server.Build(args).Run();
