// Entry point of the OpenLigaDB stand-in: builds the web app and runs it until stopped.
OpenLigaDB.OpenLigaDbServer.Build(args).Run();
