// Grayscale effect for SpriteBatch (MeritsMenuScreen): pass 0 draws in gray tones (locked
// merits), pass 1 draws the texture unchanged (unlocked merits). Pixel shaders only, so
// SpriteBatch's own vertex shader stays in place when a pass is applied.
// Built for DesktopGL with fxc-shim.sh; the built Grayscale.xnb is kept beside this file.

sampler TextureSampler : register(s0);

float4 GrayPS(float4 color : COLOR0, float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 c = tex2D(TextureSampler, texCoord) * color;
    float gray = dot(c.rgb, float3(0.299, 0.587, 0.114));
    return float4(gray, gray, gray, c.a);
}

float4 ColorPS(float4 color : COLOR0, float2 texCoord : TEXCOORD0) : COLOR0
{
    return tex2D(TextureSampler, texCoord) * color;
}

technique Grayscale
{
    pass Gray
    {
        PixelShader = compile ps_3_0 GrayPS();
    }
    pass Color
    {
        PixelShader = compile ps_3_0 ColorPS();
    }
}
