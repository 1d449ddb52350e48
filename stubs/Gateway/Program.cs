// Stand-in for the payment gateway's webapi: run it with
// dotnet run --project stubs/Gateway -- --urls http://127.0.0.1:5080 --Sector 1 --Key secret
new Stubs.Gateway.StandInGateway(args).App.Run();
