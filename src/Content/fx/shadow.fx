// Shadow effect for SpriteBatch: draws the sprite as a half-transparent black silhouette of its
// own shape.
// Built for DesktopGL with fxc-shim.sh; the built shadow.xnb is kept beside this file.

sampler TextureSampler : register(s0);

float4 ShadowPS(float4 color : COLOR0, float2 texCoord : TEXCOORD0) : COLOR0
{
    float a = tex2D(TextureSampler, texCoord).a * color.a;
    return float4(0, 0, 0, a * 0.5);
}

technique Shadow
{
    pass Pass0
    {
        PixelShader = compile ps_3_0 ShadowPS();
    }
}
