// Map mask effect (MapMenuScreen): the map is shown only where the mask render target
// (MaskTexture, the same size as the map) is white; where it is black the map is transparent,
// so the cartography layer drawn underneath shows through.
// Built for DesktopGL with fxc-shim.sh; the built mapMask.xnb is kept beside this file.

sampler TextureSampler : register(s0);

texture MaskTexture;
sampler MaskSampler : register(s1) = sampler_state
{
    Texture = <MaskTexture>;
};

float4 MaskPS(float4 color : COLOR0, float2 texCoord : TEXCOORD0) : COLOR0
{
    float4 c = tex2D(TextureSampler, texCoord) * color;
    c.a *= tex2D(MaskSampler, texCoord).r;
    return c;
}

technique MapMask
{
    pass Pass0
    {
        PixelShader = compile ps_3_0 MaskPS();
    }
}
