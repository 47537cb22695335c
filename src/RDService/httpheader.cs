/*
 * Builds complete raw HTTP responses as single strings: status line, fixed headers, a blank line,
 * then the body. Lines end with a bare LF, and the port and allowed origin are read from glob at
 * call time.
 */
using System;

namespace RDService
{
    class httpheader
    {
        public static String Header200(int bodylength, String bobycontent)
        {
            String httpheader200 = "";

            httpheader200 = "HTTP/1.1 200 OK\n";
            httpheader200 = httpheader200 + "CACHE-CONTROL:no-cache\n";
            httpheader200 = httpheader200 + "LOCATION:HTTP://127.0.0.1:" + glob.RD_SERVICE_PORT + "/\n";
            // Content-Length is bodylength as passed, not measured from bobycontent, so the caller
            // must give the body's length as it will be sent.
            httpheader200 = httpheader200 + "Content-Length: " + bodylength + "\n";
            httpheader200 = httpheader200 + "Content-Type: text/xml\n";
            httpheader200 = httpheader200 + "Connection: Close\n";
            if (glob.CustOpts_cors == "null" || glob.CustOpts_cors=="")
            {
                httpheader200 = httpheader200 + "ACCESS-CONTROL-ALLOW-ORIGIN:http://localhost\n";
            }
            else
            {
                httpheader200 = httpheader200 + "ACCESS-CONTROL-ALLOW-ORIGIN:" + glob.CustOpts_cors + "\n";
            }
            
            httpheader200 = httpheader200 + "\n";
            httpheader200 = httpheader200 + bobycontent;

            return httpheader200;
        }

        public static String Header405(int bodylength, String bobycontent)
        {
            String httpheader405 = "";

            // Same layout as Header200 but without an ACCESS-CONTROL-ALLOW-ORIGIN header.
            httpheader405 = "HTTP/1.1 405 OK\n";
            httpheader405 = httpheader405 + "CACHE-CONTROL:no-cache\n";
            httpheader405 = httpheader405 + "LOCATION:HTTP://127.0.0.1:"+ glob.RD_SERVICE_PORT+ "/\n";
            httpheader405 = httpheader405 + "Content-Length: " + bodylength + "\n";
            httpheader405 = httpheader405 + "Content-Type: text/xml\n";
            httpheader405 = httpheader405 + "Connection: Close\n";
            httpheader405 = httpheader405 + "\n";
            httpheader405 = httpheader405 + bobycontent;

            return httpheader405;
        }
    }
}
