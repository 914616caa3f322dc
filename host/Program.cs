using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Zalvotia.Ics.Gbjl.SignalR;

var builder = WebApplication.CreateBuilder(args);
await builder.Services.AddApplicationAsync<GbjlSignalRModule>();
var app = builder.Build();
// The module maps its hub at post-initialization, after routing.
app.UseRouting();
await app.InitializeApplicationAsync();
await app.RunAsync();
