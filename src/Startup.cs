/*
 * Wires the service: configuration from HostingEnvironmentExtensions, AzureClientConfigSettings
 * bound from the "AzureClientConfig" section, a scoped ClientConfigurationBuilder, and MVC with
 * Json.NET. The pipeline first serves static files from the working directory plus RootPath. It
 * then routes "config" to ConfigController and other unmatched paths to RedirectController, which
 * returns an app's HTML page. Because static files come first, an existing file wins over both
 * routes.
 */
using System.IO;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Configuration;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.Extensions.Options;

namespace AzureClientConfig
{
    public class Startup
    {
        public Startup(IHostingEnvironment env)
        {
            Configuration = env.CreateConfiguration<Startup>();
            Environment = env;
        }

        public IConfiguration Configuration { get; }

        public IHostingEnvironment Environment { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Registering the built IConfiguration lets ClientConfigurationBuilder receive it
            // through its constructor.
            services.AddSingleton(Configuration);

            services.AddOptions().Configure<AzureClientConfigSettings>(Configuration.GetSection("AzureClientConfig"));
            
            services.AddLocalization();

            services.AddScoped<ClientConfigurationBuilder>();
            
            // Endpoint routing is turned off so that the UseMvc route table below can be used.
            services.AddMvc(options => options.EnableEndpointRouting = false).AddNewtonsoftJson();
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IOptions<AzureClientConfigSettings> settings)
        {
            // Detailed error pages are shown in development only.
            if (Environment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }

            var config = settings.Value;

            if (config == null)
            {
                throw new System.Exception("AzureClientConfig not configured");
            }

            var rootPath = config.RootPath;
            var path = Directory.GetCurrentDirectory();
			
            if (!string.IsNullOrEmpty(rootPath))
            {
                path = Path.Combine(path, rootPath);
            }
			
            // With an empty RequestPath, a file at <root>/app/main.js is served at /app/main.js.
            app.UseStaticFiles(new StaticFileOptions
            {
                FileProvider = new PhysicalFileProvider(path),
                RequestPath = new PathString(""),
                OnPrepareResponse = ctx => {
                    // Only doing this for HTML pages.
                    const int durationInSeconds = 60 * 10;
                    // HTML files from here may be cached publicly for 600 seconds (60 × 10),
                    // unlike the no-store pages that RedirectController returns.
                    if (ctx.Context.Response.ContentType == "text/html")
                        ctx.Context.Response.Headers.Append("Cache-Control", "public,max-age=" + durationInSeconds);
                }
            });

            app.UseMvc(routes =>
            {
                routes.MapRoute(
                    name: "config",
                    template: "config",
                    defaults: new { controller = "Config", action = "Index" });

                // MapSpaFallbackRoute skips paths whose last segment contains a dot, so a missing
                // asset such as a .js file gets 404 instead of an HTML page.
                routes.MapSpaFallbackRoute(
                    name: "spa-fallback",
                    defaults: new { controller = "Redirect", action = "Index" });
            });
        }
    }
} 
